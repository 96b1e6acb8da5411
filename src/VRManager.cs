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

    /// <summary>With no headset the view is never reset, so these are never sent.</summary>
    public Signal<bool> preReset { get; } = new Signal<bool>();
    public Signal<bool> postReset { get; } = new Signal<bool>();

    public float loadFps {
        get { return FLAT_LOAD_FPS; }
    }

    /// <summary>The flat screen allows every anti-aliasing mode.</summary>
    public bool aaSupported {
        get { return true; }
    }

    public AntialiasingMode EnforceAllowedPostAA(AntialiasingMode mode) {
        return mode;
    }

    /// <summary>With no headset there is nothing to switch to or recentre.</summary>
    public void ToggleVR() {
    }

    public void ResetTracking() {
    }
}
