/*
 * Adds full-screen fog by turning on the camera depth texture, so that Hidden/DepthFog can sample
 * depth, then blitting each frame with the current color.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DepthFog : MonoBehaviour
{
    Camera _cam;
    Material _m;
    UnityEngine.Rendering.CommandBuffer _cb;

    public Color color;

    void Awake()
    {
        _cam = GetComponent<Camera>();
        _cam.depthTextureMode = DepthTextureMode.Depth;
        _m = new Material(Shader.Find("Hidden/DepthFog"));
    }

    void OnDestroy()
    {
        Destroy(_m);
    }

    /// <summary>
    /// Applied after opaque geometry and before transparent objects are drawn.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        _m.SetColor("_Color", color);
        Graphics.Blit(src, dest, _m);
    }

}
