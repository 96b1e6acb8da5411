using System.Linq;
using Rewired;
using strange.extensions.signal.impl;

/// <summary>
/// The connected controllers: the keyboard, the mouse and the joysticks.
/// </summary>
public class CtrlMgr : ICtrlMgr {
    private Signal<Controller[]> _onControllersUpdated = new Signal<Controller[]>();

    public Controller[] controllers {
        get { return new[] { ReInput.controllers.Keyboard, ReInput.controllers.Mouse }.Concat(ReInput.controllers.Joysticks).ToArray(); }
    }

    public Signal<Controller[]> onControllersUpdated {
        get { return _onControllersUpdated; }
    }
}
