/*
 * Blits only the first rendered frame through the Hidden/Black shader, then destroys its material
 * and this component.
 */
using UnityEngine;

public class BlackFirstFrame : MonoBehaviour
{
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Material m = new Material(Shader.Find("Hidden/Black"));
        Graphics.Blit(src, dest, m);
        Destroy(m);
        Destroy(this);
    }
}
