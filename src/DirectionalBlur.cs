/*
 * Estimates, each Update, how fast the camera and a separate ship forward vector are turning,
 * smoothing both with SmoothDamp. On render, the camera rate is clamped between zero and the ship
 * rate and then divided by maxAv. When that result passes a threshold, a directional blur, a
 * Hidden/ScreenJam tunnel overlay, or both are applied, growing stronger as the turn gets faster.
 * The blurred image goes through a temporary texture that is released at the end of the frame.
 */
using UnityEngine;


public class DirectionalBlur : MonoBehaviour
{
    public Vector3 shipFwd;
    /// <summary>
    /// Divisor applied to the clamped rates through Div before thresholds are tested.
    /// </summary>
    public Vector3 maxAv = new Vector3(65, 65, 1);
    public Vector3 resultAV;


    Vector3 _lastCamFwd;

    Vector3 _lastShipFwd;

    Vector3 _camAv;
    Vector3 _shipAv;

    Vector3 _shipSlew;
    Vector3 _camSlew;

    [SerializeField]
    bool _blur;
    [SerializeField]
    bool _tunnel = true;

    [SerializeField]
    int _samples = 8;

    [SerializeField, Range(0, 0.1f)]
    float _length = 0.02f;
    [SerializeField, Range(0.01f, 0.99f)]
    float _threshold = 0.75f;
    [Range(0, 0.2f), SerializeField]
    float _smoothTime = 0.075f;

    [SerializeField]
    float _tunnelThreshold = 0.5f;

    [SerializeField]
    Texture2D _tunnelTex;

    Material _mb;
    Material _mt;

    void Awake()
    {
        _mt = new Material(Shader.Find("Hidden/ScreenJam"));
        _mt.SetTexture("_Overlay", _tunnelTex);
        _mb = new Material(Shader.Find("Hidden/DirectionalBlur"));
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {

        if (!_blur && !_tunnel)
        {
            Graphics.Blit(src, dest);
            return;
        }

        // Each camera axis may only move within zero and the ship's rate. A ship x of 30 with a
        // camera x of 50 gives 30, and a ship x of -10 with a camera x of 20 gives 0, so only
        // turning that agrees with the ship counts.
        Vector3 max = new Vector3(Mathf.Max(_shipAv.x, 0), Mathf.Max(_shipAv.y, 0), Mathf.Max(_shipAv.z, 0));
        Vector3 min = new Vector3(Mathf.Min(_shipAv.x, 0), Mathf.Min(_shipAv.y, 0), Mathf.Min(_shipAv.z, 0));

        Vector3 nav;
        nav.x = Mathf.Clamp(_camAv.x, min.x, max.x);
        nav.y = Mathf.Clamp(_camAv.y, min.y, max.y);
        nav.z = Mathf.Clamp(_camAv.z, min.z, max.z);

        nav = nav.Div(maxAv);
        resultAV = nav;

        bool applied = false;
        RenderTexture blurred = null;

        if (_blur)
        {
            // Either axis passing the threshold is enough, but the strength comes from the full
            // magnitude.
            if (Mathf.Abs(nav.x) >= _threshold || Mathf.Abs(nav.y) >= _threshold)
            {
                float t = nav.magnitude;
                // Remaps the magnitude above the threshold onto 0..1, then squares it. With a
                // threshold of 0.75, a magnitude of 0.875 gives 0.5, which becomes 0.25.
                t = Mathf.Lerp(0, 1, (t - _threshold) / (1 - _threshold));
                t *= t;

                // The x and y components are swapped when passed to the shader.
                _mb.SetVector("_Direction", new Vector4(nav.y, nav.x, 0, 0));
                // Spreads a total offset of t * _length over _samples steps.
                _mb.SetFloat("_UVIncrement", (t * _length) / _samples);
                _mb.SetInt("_Samples", _samples);

                // Blurred into a temporary that the tunnel, or the copy below, draws into dest.
                blurred = RenderTexture.GetTemporary(src.width, src.height);
                Graphics.Blit(src, blurred, _mb);
                src = blurred;
            }
        }

        if (_tunnel)
        {
            if (Mathf.Abs(nav.x) >= _tunnelThreshold || Mathf.Abs(nav.y) >= _tunnelThreshold)
            {
                float t = nav.magnitude;
                // Same remap as the blur, but against _tunnelThreshold and without squaring.
                t = Mathf.Lerp(0, 1, (t - _tunnelThreshold) / (1 - _tunnelThreshold));
                _mt.SetFloat("_Blend", t);

                _mt.SetTexture("_MainTex", src);
                Graphics.Blit(src, dest, _mt);
                applied = true;
            }
        }

        // Without the tunnel, src is copied through as it is, whether or not it was blurred.
        if (!applied)
        {
            Graphics.Blit(src, dest);
        }
        if (blurred != null)
        {
            RenderTexture.ReleaseTemporary(blurred);
        }
    }

    void Update()
    {

        Vector3 a = Vector3.zero;
        // The previous world forward is brought into current local space, so the angle it makes
        // with local forward is how far the camera turned since last frame.
        _lastCamFwd = transform.InverseTransformVector(_lastCamFwd);
        a.x = Vector3.Angle(new Vector3(0, _lastCamFwd.y, 1), Vector3.forward) * Mathf.Sign(-_lastCamFwd.y);
        a.y = Vector3.Angle(new Vector3(_lastCamFwd.x, 0, 1), Vector3.forward) * Mathf.Sign(-_lastCamFwd.x);
        // Degrees per frame become degrees per second.
        a /= Time.deltaTime;
        _camAv = Vector3.SmoothDamp(_camAv, a, ref _camSlew, _smoothTime);
        _lastCamFwd = transform.forward;

        Vector3 b = Vector3.zero;
        _lastShipFwd = transform.InverseTransformVector(_lastShipFwd);
        Vector3 fwd = transform.InverseTransformVector(shipFwd);
        // The angle between last and current ship forward, both in camera-local space, with only
        // the y and z parts (for x) or the x and z parts (for y) taken from the new direction.
        b.x = Vector3.Angle(new Vector3(_lastShipFwd.x, _lastShipFwd.y, _lastShipFwd.z), new Vector3(_lastShipFwd.x, fwd.y, fwd.z)) * Mathf.Sign(fwd.y - _lastShipFwd.y);
        b.y = Vector3.Angle(new Vector3(_lastShipFwd.x, _lastShipFwd.y, _lastShipFwd.z), new Vector3(fwd.x, _lastShipFwd.y, fwd.z)) * Mathf.Sign(fwd.x - _lastShipFwd.x);
        b /= Time.deltaTime;
        _shipAv = Vector3.SmoothDamp(_shipAv, b, ref _shipSlew, _smoothTime);
        // Kept in world space and converted again on the next frame.
        _lastShipFwd = shipFwd;
    }
}
