using strange.extensions.signal.impl;

/// <summary>
/// The VR headset's state: whether stereo rendering is on, and the signal sent when it switches.
/// </summary>
public interface IVRManager {
    bool vrActive { get; }
    Signal<bool> onVrActivate { get; }
    float loadFps { get; }
}
