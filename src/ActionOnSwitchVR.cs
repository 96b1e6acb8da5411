/*
 * Abstract view that reports every VR on/off change to OnSwitchVR. It subscribes when the manager
 * is injected and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

public abstract class ActionOnSwitchVR : View {
    IVRManager _vr;

    [Inject]
    public IVRManager vr {
        set {
            _vr = value;
            _vr.onVrActivate.AddListener(OnSwitchVR);
            // Applies the current state at once, so subclasses start in the right mode without
            // waiting for a change.
            OnSwitchVR(_vr.vrActive);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        if (_vr != null) {
            _vr.onVrActivate.RemoveListener(OnSwitchVR);
        }
    }

    protected abstract void OnSwitchVR(bool stereo);
}
