using Rewired;
using strange.extensions.signal.impl;

/// <summary>
/// The connected controllers. The input stand-in's virtual device connects none, so the list is
/// empty and never changes.
/// </summary>
public class CtrlMgr : ICtrlMgr {
    private Signal<Controller[]> _onControllersUpdated = new Signal<Controller[]>();

    public Controller[] controllers { get; private set; } = new Controller[0];

    public Signal<Controller[]> onControllersUpdated {
        get { return _onControllersUpdated; }
    }
}
