using UnityEngine;

/// <summary>
/// A camera effect in one of the GCamFX lists: each FXCam of that list hands it its cameras before
/// rendering, and tells it when a camera goes.
/// </summary>
public interface ICamFX {
    void PreRender(Camera[] cams);
    void RemoveCamera(Camera cam);
}
