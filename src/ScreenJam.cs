/*
 * Draws a full-screen overlay through Hidden/ScreenJam, blended by an intensity that AddIntensity
 * raises and Update lets decay. The overlay texture, blend and colour uniforms are only written
 * when they change. The component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ScreenJam : MonoBehaviour
{
    [SerializeField]
    Texture2D _texture;
    Texture2D _lastTexture;

    Color _lastColor;
    public Color _color;

    float _lastIntensity;
    float _intensity;
    [HideInInspector]
    public float intensityOffset = 0f;

    Material _mat;

    [SerializeField]
    float _maxIntensity = 2.5f;
    [SerializeField]
    float _intensityScale = 0.5f;
    [SerializeField]
    float _decayTime = 1f;

    void Awake()
    {
        _mat = new Material(Shader.Find("Hidden/ScreenJam"));
    }

    void OnDestroy()
    {
        // Immediate, as the component also runs in edit mode.
        DestroyImmediate(_mat);
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (_texture != _lastTexture)
        {
            _mat.SetTexture("_Overlay", _texture);
            _lastTexture = _texture;
        }

        // intensityOffset is limited to 0..1, the sum to 0..1, and the result is scaled. For
        // example, 0.8 + 0.5 = 1.3, which clamps to 1 and becomes 0.5 at a scale of 0.5.
        float intensity = Mathf.Clamp(_intensity + Mathf.Clamp(intensityOffset, 0, 1), 0, 1) * _intensityScale;
        if (_lastIntensity != intensity)
        {
            _mat.SetFloat("_Blend", intensity);
            _lastIntensity = intensity;
        }
        if(_color != _lastColor)
        {
            _mat.SetColor("_Color",_color);
            _lastColor = _color;
        }
        _mat.SetTexture("_MainTex", src);
        Graphics.Blit(src, dest, _mat);
    }

    public void AddIntensity(float intensity)
    {
        _intensity += intensity;
        // The stored value may reach _maxIntensity above the 1 used for drawing, which keeps the
        // overlay at full strength for longer while it decays.
        _intensity = Mathf.Clamp(_intensity, 0, _maxIntensity);
    }

    void Update()
    {

        if (_intensity > 0)
        {
            // Drops by 1/_decayTime per second; with _decayTime 1, a value of 2.5 takes 2.5
            // seconds to reach 0.
            _intensity -= Time.deltaTime / _decayTime;
            _intensity = Mathf.Clamp(_intensity, 0, _maxIntensity);
        }
    }
}
