/*
 * Turns the sibling depth-of-field effect off in stereo VR and back on in flat view.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(DepthOfField))]
public class DofSettingsOnVR : ActionOnSwitchVR {
    DepthOfField _dof;

    DepthOfField dof {
        get {
            if (_dof == null) {
                _dof = GetComponent<DepthOfField>();
            }
            return _dof;
        }
    }

    protected override void OnSwitchVR(bool stereo) {
        dof.enabled = !stereo;
    }
}
