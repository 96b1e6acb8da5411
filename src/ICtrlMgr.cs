using Rewired;
using strange.extensions.signal.impl;

/// <summary>
/// The connected controllers, and the signal sent with them when they change.
/// </summary>
public interface ICtrlMgr {
    Controller[] controllers { get; }
    Signal<Controller[]> onControllersUpdated { get; }
}
