using UnityEngine;

public interface ICameraController {
    /// <summary>How far the view looks along the rig's forward: 1 ahead, 0 across, -1 behind.</summary>
    float dot { get; }
    /// <summary>Takes a camera under the rig, such as a world or map camera.</summary>
    void RegisterCamera(Camera cam);
    /// <summary>The rig's GUI cameras, for the flat screen and for the headset.</summary>
    Camera camGuiMono { get; }
    Camera camGuiStereo { get; }
}
