/*
 * Adds a camera copied from another, which draws the scene with the Hidden/Binary replacement
 * shader, matched by the RenderType tag, over black into a screen-sized render texture. Setup must
 * run before rendering, since it creates the camera and the first texture. OnPreRender rebuilds
 * the texture whenever the screen size changes. Each new texture is sent to newRenderTexture
 * subscribers.
 */
using UnityEngine;

public class GuiBlurMaskCamera : MonoBehaviour
{
    Camera cam;

    public RenderTexture rt
    {
        get;
        private set;
    }

    public delegate void NewRenderTexture(RenderTexture rt);

    public event NewRenderTexture newRenderTexture;

    public void Setup(Camera copyFrom)
    {

        cam = gameObject.AddComponent<Camera>();
        cam.CopyFrom(copyFrom);
        cam.SetReplacementShader(Shader.Find("Hidden/Binary"), "RenderType");
        // A depth of 999 puts it after cameras with a lower depth in the render order.
        cam.depth = 999;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.black;

        gameObject.AddComponent<FovHandler>();

        ResetRT();

    }

    void OnPreRender()
    {
        if (cam.targetTexture == null || cam.targetTexture.width != Screen.width || cam.targetTexture.height != Screen.height)
        {
            ResetRT();
        }
    }

    void ResetRT()
    {
        // The texture that this replaces is freed.
        if (rt != null)
        {
            Destroy(rt);
        }
        // Screen-sized, with a 24-bit depth buffer.
        RenderTexture r = new RenderTexture(Screen.width, Screen.height, 24);
        r.Create();
        cam.targetTexture = r;
        rt = r;
        OnNewRenderTexture(r);
    }

    void OnNewRenderTexture(RenderTexture rt)
    {
        if (newRenderTexture != null)
        {
            newRenderTexture(rt);
        }
    }
}
