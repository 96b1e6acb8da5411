using strange.extensions.signal.impl;

/// <summary>
/// The VR manager of a machine with no headset: stereo stays off, so onVrActivate is never sent.
/// Loading work is budgeted for the flat screen's frame rate.
/// </summary>
public class VRManager : IVRManager {
    private const float FLAT_LOAD_FPS = 30f;

    private Signal<bool> _onVrActivate = new Signal<bool>();

    public bool vrActive {
        get { return false; }
    }

    public Signal<bool> onVrActivate {
        get { return _onVrActivate; }
    }

    public float loadFps {
        get { return FLAT_LOAD_FPS; }
    }
}
