/*
 * Applies an edge-detection pass through Custom/MapEdgeDetect. Each frame it feeds the shader a
 * wrapping time value, the screen size, an edge strength and a thickness, and uses the VR settings
 * when _vrMgr reports vrActive. The material is created lazily by the material getter and
 * destroyed in OnDisable. Without a shader, frames are copied through unchanged.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class MapEdgeDetect : View
{

    public Shader SCShader;
    private float TimeX = 1.0f; 
    private Vector4 ScreenResolution;
    private Material SCMaterial;

    public float Thickness = 0.5f;
    public float EdgeStrength = 0.2f;

    public float VRThickness = 0.25f;
    public float VRStrength = 1.5f;

    [Inject]
    public IVRManager _vrMgr { get; set; }

    Material material
    {
        get
        {
            // Created on first use, and again after OnDisable destroys it.
            if (SCMaterial == null)
            {
                SCMaterial = new Material(SCShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return SCMaterial;
        }
    }

    protected override void Start()
    {
        base.Start();
        // The serialized SCShader is replaced here by the lookup result.
        SCShader = Shader.Find("Custom/MapEdgeDetect");
        // Without image effect support the component turns itself off, and no pass runs.
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)

    {
        if (SCShader != null)
        {
            TimeX += Time.deltaTime;

            // Wraps to 0 once past 100.
            if (TimeX > 100)
                TimeX = 0;

            material.SetFloat("_TimeX", TimeX);
            // In VR the strength is multiplied (0.2 * 1.5 = 0.3), while the thickness is swapped
            // for VRThickness.
            material.SetFloat("_EdgeStrength", _vrMgr.vrActive ? EdgeStrength * VRStrength : EdgeStrength);
            material.SetFloat("_Thickness",_vrMgr.vrActive ? VRThickness :  Thickness);
            material.SetVector("_ScreenResolution", new Vector2(Screen.width, Screen.height));

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    void OnDisable()
    {
        if (SCMaterial != null)

        {
            DestroyImmediate(SCMaterial);
        }
    }

}
