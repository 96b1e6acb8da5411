using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Rewired;
using strange.extensions.injector.api;
using UnityEngine;

/// <summary>
/// One local player's control preferences; bound once for each local player. Each lives in the
/// player's entry of its SInput setting (the HUD layout in the setting named by the player); a change
/// is written there and saved through the controls data service under "PLAYER.name", and the saved
/// values are brought back into the settings when it is made. The joystick layouts are the JSON data
/// file Data/CtrlLayouts in Resources, an object mapping each layout's name to the actions it puts on
/// the joystick's elements; a map rebound by hand is kept under "PLAYER.joystickMap".
/// </summary>
public class PlayerCtrlMgr : IPlayerCtrlMgr {
    private const string LAYOUTS_PATH = "Data/CtrlLayouts";
    private const string MAP = "joystickMap";
    private const string HUD_LAYOUT = "hudWeaponsLayout";

    [Inject] public IRebindingDataService _service { get; set; }
    [Inject] public IInjectionBinder injectionBinder { get; set; }

    [Inject(SInput.bAUTOLEVEL)] public ISettingWriter<Dictionary<PlayerID, bool>> _autolevel { get; set; }
    [Inject(SInput.bSNAP_ROLL)] public ISettingWriter<Dictionary<PlayerID, bool>> _snapRoll { get; set; }
    [Inject(SInput.bMOUSE_INVERT_Y)] public ISettingWriter<Dictionary<PlayerID, bool>> _mInvY { get; set; }
    [Inject(SInput.bCTRL_INVERT_Y)] public ISettingWriter<Dictionary<PlayerID, bool>> _cInvY { get; set; }
    [Inject(SInput.bMAP_ZOOM)] public ISettingWriter<Dictionary<PlayerID, bool>> _mapZoom { get; set; }
    [Inject(SInput.fMOUSE_SENSITIVITY)] public ISettingWriter<Dictionary<PlayerID, float>> _mSens { get; set; }
    [Inject(SInput.fMOUSE_ACCEL)] public ISettingWriter<Dictionary<PlayerID, float>> _mAccel { get; set; }
    [Inject(SInput.fSMOOTH_TIME)] public ISettingWriter<Dictionary<PlayerID, float>> _smoothTime { get; set; }
    [Inject(SInput.fCTRL_AIM_ACCEL)] public ISettingWriter<Dictionary<PlayerID, float>> _cAimAccel { get; set; }
    [Inject(SInput.fCTRL_MOVE_ACCEL)] public ISettingWriter<Dictionary<PlayerID, float>> _cMoveAccel { get; set; }
    [Inject(SInput.sCTRL_LAYOUT)] public ISettingWriter<Dictionary<PlayerID, string>> _layout { get; set; }

    private readonly PlayerID _pid;
    private ISettingWriter<HudWeaponsLayout> _hudLayout;
    private Dictionary<string, Dictionary<string, string>> _layouts;

    public PlayerCtrlMgr(PlayerID pid) {
        _pid = pid;
        currentCtrl = ReInput.controllers.Keyboard;
    }

    public bool autolevel { get { return _autolevel.val[_pid]; } set { Set(_autolevel, "autolevel", value); } }
    public bool snapRoll { get { return _snapRoll.val[_pid]; } set { Set(_snapRoll, "snapRoll", value); } }
    public bool mouseInverted { get { return _mInvY.val[_pid]; } set { Set(_mInvY, "mouseInverted", value); } }
    public bool ctrlInverted { get { return _cInvY.val[_pid]; } set { Set(_cInvY, "ctrlInverted", value); } }
    public bool mapZoom { get { return _mapZoom.val[_pid]; } set { Set(_mapZoom, "mapZoom", value); } }
    public float mouseSensitivity { get { return _mSens.val[_pid]; } set { Set(_mSens, "mouseSensitivity", value); } }
    public float mouseAccel { get { return _mAccel.val[_pid]; } set { Set(_mAccel, "mouseAccel", value); } }
    public float mouseSmoothTime { get { return _smoothTime.val[_pid]; } set { Set(_smoothTime, "mouseSmoothTime", value); } }
    public float ctrlAimSensitivity { get { return _cAimAccel.val[_pid]; } set { Set(_cAimAccel, "ctrlAimSensitivity", value); } }
    public float ctrlMoveSensitivity { get { return _cMoveAccel.val[_pid]; } set { Set(_cMoveAccel, "ctrlMoveSensitivity", value); } }

    public HudWeaponsLayout hudWeaponsLayout {
        get { return _hudLayout.val; }
        set {
            _hudLayout.val = value;
            Save(HUD_LAYOUT, value);
        }
    }

    /// <summary>The first layout until one is applied.</summary>
    public string ctrlLayoutName {
        get { return _layout.val[_pid] ?? ctrlLayoutNames[0]; }
        set {
            _service.SetData(Key(MAP), null);
            Set(_layout, "ctrlLayoutName", value);
        }
    }

    private Dictionary<string, Dictionary<string, string>> layouts {
        get {
            if (_layouts == null)
                _layouts = JsonConvert.DeserializeFile<Dictionary<string, Dictionary<string, string>>>(Resources.Load(LAYOUTS_PATH) as TextAsset);
            return _layouts;
        }
    }

    public List<string> ctrlLayoutNames { get { return layouts.Keys.ToList(); } }

    public bool customCtrlMap { get { return !string.IsNullOrEmpty(_service.GetData(Key(MAP))); } }

    /// <summary>The keyboard until the player picks another.</summary>
    public Controller currentCtrl { get; private set; }

    public void SetController(Controller ctrl) {
        currentCtrl = ctrl;
    }

    /// <summary>None for a name that is not a layout, such as a custom map's.</summary>
    public Dictionary<string, string> GetLayoutActions(string layoutName) {
        Dictionary<string, string> actions;
        return layouts.TryGetValue(layoutName, out actions) ? actions : new Dictionary<string, string>();
    }

    [PostConstruct]
    public void Init() {
        _hudLayout = injectionBinder.GetInstance<ISettingWriter<HudWeaponsLayout>>(_pid);
        Load(_autolevel, "autolevel");
        Load(_snapRoll, "snapRoll");
        Load(_mInvY, "mouseInverted");
        Load(_cInvY, "ctrlInverted");
        Load(_mapZoom, "mapZoom");
        Load(_mSens, "mouseSensitivity");
        Load(_mAccel, "mouseAccel");
        Load(_smoothTime, "mouseSmoothTime");
        Load(_cAimAccel, "ctrlAimSensitivity");
        Load(_cMoveAccel, "ctrlMoveSensitivity");
        Load(_layout, "ctrlLayoutName");
        string hud = _service.GetData(Key(HUD_LAYOUT));
        if (hud != null) { _hudLayout.val = (HudWeaponsLayout)Enum.Parse(typeof(HudWeaponsLayout), hud); }
    }

    private void Load<T>(ISettingWriter<Dictionary<PlayerID, T>> setting, string name) {
        string saved = _service.GetData(Key(name));
        if (saved == null) { return; }
        setting.val[_pid] = (T)Convert.ChangeType(saved, typeof(T), CultureInfo.InvariantCulture);
        setting.val = setting.val;
    }

    /// <summary>Assigning the dictionary again sends the change.</summary>
    private void Set<T>(ISettingWriter<Dictionary<PlayerID, T>> setting, string name, T value) {
        setting.val[_pid] = value;
        setting.val = setting.val;
        Save(name, value);
    }

    private void Save(string name, object value) {
        _service.SetData(Key(name), Convert.ToString(value, CultureInfo.InvariantCulture));
        _service.Save();
    }

    private string Key(string name) {
        return _pid + "." + name;
    }
}
