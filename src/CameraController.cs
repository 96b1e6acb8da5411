using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// A player's camera rig. The world and map cameras under it register here, and each one's
/// FovHandler gets the rig for its boost zoom. On waking it injects and sets up the fades under it,
/// inactive ones too, so fade signals reach them from the first frame. When its player starts, the
/// map, its legend and the menus under it get that player and its input, and the Map press opens
/// and closes the map (ToggleMap, which a teleport uses too).
/// </summary>
public class CameraController : View, ICameraController {
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }

    [SerializeField]
    Camera _camGuiMono, _camGuiStereo;

    List<Camera> _cams = new List<Camera>();
    IInputReader _input;
    MapCam _map;
    GuiMapLegend _legend;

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

    protected override void Awake() {
        base.Awake();
        foreach (IForceInit f in GetComponentsInChildren<IForceInit>(true)) {
            injectionBinder.injector.Inject(f);
            f.ForceInit();
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (_input != null) {
            _input.onMap.RemoveListener(OnMap);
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

    public void SetupPlayer(IPlayer_Mediator player) {
        _input = injectionBinder.GetInstance<IInputReader>(player.playerID);
        _map = GetComponentInChildren<MapCam>(true);
        _legend = GetComponentInChildren<GuiMapLegend>(true);
        _map.SetupInput(_input);
        _map.SetupPlayer(player.playerID);
        _legend.SetupInput(_input);
        _legend.SetupPlayer(player);
        foreach (GuiBase gui in GetComponentsInChildren<GuiBase>(true)) {
            gui.SetupPlayerID(player.playerID);
        }
        _input.onMap.AddListener(OnMap);
    }

    void OnMap(InputEvent evt) {
        ToggleMap(!_legend.mapOpen);
    }

    /// <summary>
    /// The map's object is active only while it is open; the legend relabels as it opens.
    /// </summary>
    public void ToggleMap(bool open) {
        _legend.mapOpen = open;
        if (open) {
            _map.gameObject.SetActive(true);
            _legend.OnActivateMap();
        }
        _map.ToggleMap(open);
        if (!open) {
            _map.gameObject.SetActive(false);
        }
    }
}
