/*
 * Fades one camera as a full-screen image effect. A single Hidden/WorldFade material holds both
 * _Fade and _Color, and OnRenderImage blits every frame through it while the component is enabled.
 * _fadeType picks which of world, map or top this instance serves. ShouldFade accepts a stage only
 * when the stage is flagged for that layer.
 */
using UnityEngine;


public class CameraWorldFade : CameraFade
{
    private enum FadeLayer
    {
        WORLD,
        MAP,
        TOP
    }

    [SerializeField]
    FadeLayer _fadeType;

    Material _m;

    protected override float fade
    {
        get
        {
            return _m.GetFloat("_Fade");
        }
        set
        {
            _m.SetFloat("_Fade", value);
        }
    }

    protected override Color col
    {
        get
        {
            return _m.GetColor("_Color");
        }
        set
        {
            _m.SetColor("_Color", value);
        }
    }

    protected override void Init()
    {
        _m = new Material(Shader.Find("Hidden/WorldFade"));
        fade = 0f;
        col = Color.clear;
    }

    protected override bool ShouldFade(FadeStage fs)
    {
        return (fs.camWorld && _fadeType == FadeLayer.WORLD) || (fs.camMap && _fadeType == FadeLayer.MAP) || (fs.camTop && _fadeType == FadeLayer.TOP);
    }

    [SerializeField]
    float colFactor = 1f;

    public override string layer
    {
        get
        {
            // Gives the enum name, such as "WORLD".
            return _fadeType.ToString();
        }
    }

    /// <summary>
    /// Runs only while enabled, and CameraFade disables it once a stage ends fully clear.
    /// </summary>
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, _m);
    }
}
