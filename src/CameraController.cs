using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's camera rig. The world and map cameras under it register here, and each one's
/// FovHandler gets the rig for its boost zoom. On waking it sets up the fades under it, inactive
/// ones too, so fade signals reach them from the first frame.
/// </summary>
public class CameraController : MonoBehaviour, ICameraController {
    [SerializeField]
    Camera _camGuiMono, _camGuiStereo;

    List<Camera> _cams = new List<Camera>();

    public Camera camGuiMono {
        get { return _camGuiMono; }
    }

    public Camera camGuiStereo {
        get { return _camGuiStereo; }
    }

    /// <summary>The first registered camera's forward against the rig's; 1 with none.</summary>
    public float dot {
        get { return _cams.Count == 0 ? 1f : Vector3.Dot(_cams[0].transform.forward, transform.forward); }
    }

    void Awake() {
        foreach (IForceInit f in GetComponentsInChildren<IForceInit>(true)) {
            f.ForceInit();
        }
    }

    public void RegisterCamera(Camera cam) {
        if (!_cams.Contains(cam)) {
            _cams.Add(cam);
        }
        FovHandler fov = cam.GetComponent<FovHandler>();
        if (fov != null) {
            fov.camCtrl = this;
        }
    }
}
