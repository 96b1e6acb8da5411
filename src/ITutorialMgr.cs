using strange.extensions.signal.impl;

/// <summary>
/// Whether the tutorial is on, and the signal that turns a tutorial stage on or off.
/// </summary>
public interface ITutorialMgr {
    bool tutorial { get; }
    Signal<TutorialStage, bool> onActivateStage { get; }
}
