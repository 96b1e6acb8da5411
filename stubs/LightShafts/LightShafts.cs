// Stand-in for the light-shafts image-effect asset (outside code, not served by any registry): keeps
// its settings and cameras; nothing is drawn.
using UnityEngine;

public enum LightShaftsShadowmapMode { Dynamic, Static }

public class LightShafts : MonoBehaviour {
    public Camera[] m_Cameras;
    public LayerMask m_CullingMask;
    public LightShaftsShadowmapMode m_ShadowmapMode = LightShaftsShadowmapMode.Dynamic;
    public int m_ShadowmapRes = 1024;
    public int m_EpipolarSamples = 256;
    public int m_EpipolarLines = 256;
    public bool forceVisible;
    bool _shadowmapDirty;

    /// <summary>Marks the shadowmap to be made again at the next render.</summary>
    public void SetShadowmapDirty() { _shadowmapDirty = true; }
}
