/*
 * Points the scene's depth-of-field focus at the most recently enabled target, and hands focus
 * back to the previous target when the current one is disabled.
 */
using UnityEngine;

public class DofTarget : MonoBehaviour {
    static DofTarget _instance;
    
    DofTarget _lastInstance;
    UnityStandardAssets.ImageEffects.DepthOfField _dof;

    UnityStandardAssets.ImageEffects.DepthOfField dof {
        get {
            if (_dof == null) {
                _dof = UnityEngine.Object.FindObjectOfType<UnityStandardAssets.ImageEffects.DepthOfField>();
            }
            return _dof;
        }
    }

    void OnEnable() {
        Target();                
    }

    public void Target() {
        if (dof) {
            dof.focalTransform = transform;
        }

        // Each target remembers which target held focus before it: if A and then B enable,
        // disabling B refocuses A.
        _lastInstance = _instance;
        _instance = this;
    }

    void OnDisable() {
        if (_instance == this && _lastInstance) {
            _lastInstance.Target();
        }
    }
}
