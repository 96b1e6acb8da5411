using strange.extensions.signal.impl;

/// <summary>
/// The VR headset's state: whether stereo rendering is on, and the signal sent when it switches.
/// </summary>
public interface IVRManager {
    bool vrActive { get; }
    Signal<bool> onVrActivate { get; }
    /// <summary>Sent before and after the view is reset; the flag says whether the reset was delayed.</summary>
    Signal<bool> preReset { get; }
    Signal<bool> postReset { get; }
    float loadFps { get; }
    /// <summary>Whether anti-aliasing can be used in the current view.</summary>
    bool aaSupported { get; }
    /// <summary>The post-process anti-aliasing mode the current view allows in place of mode.</summary>
    AntialiasingMode EnforceAllowedPostAA(AntialiasingMode mode);
    /// <summary>Switches between the headset and the flat screen, where a headset is present.</summary>
    void ToggleVR();
    /// <summary>Recentres the headset's view.</summary>
    void ResetTracking();
}
