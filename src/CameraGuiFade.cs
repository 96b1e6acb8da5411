/*
 * Fades the GUI layer with two renderers: one carries a Hidden/FadeBlackMul2 material whose _Fade
 * value backs fade, and the other carries a Hidden/FadeColourAdd2 material whose _Color value
 * backs col. It only takes part in stages flagged camGui.
 */
using UnityEngine;

public class CameraGuiFade: CameraFade 
{
    [SerializeField]
    Renderer _fader;

    [SerializeField]
    Renderer _colour;

    /// <summary>
    /// Kept as fields because the fade and col accessors read and write these materials directly.
    /// </summary>
    Material black;
    Material colour;

    protected override void Init()
    {
        _fader.material = new Material(Shader.Find("Hidden/FadeBlackMul2"));
        black = _fader.material;

        _colour.material = new Material(Shader.Find("Hidden/FadeColourAdd2"));
        colour = _colour.material;

        // Both values start out cleared before the renderers are switched on.
        fade = 0f;
        col = Color.clear;

        // The renderer objects are activated only once their materials exist and hold cleared
        // values.
        _fader.gameObject.SetActive(true);
        _colour.gameObject.SetActive(true);
    }

    protected override float fade
    {
        get
        {
            return black.GetFloat("_Fade");
        }
        set
        {
            black.SetFloat("_Fade", value);
        }
    }

    protected override Color col
    {
        get
        {
            return colour.GetColor("_Color");
        }
        set
        {
            colour.SetColor("_Color", value);
        }
    }

    protected override bool ShouldFade(FadeStage fs)
    {
        return fs.camGui; 
    }

    public override string layer
    {
        get
        {
            return "GUI";
        }
    }
}
