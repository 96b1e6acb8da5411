/*
 * Builds the game preferences submenu: cycling and toggle buttons for HUD layout, screen shake,
 * tutorial, TrackIR and VR options. Each button is bound to a setting and writes to the game prefs
 * manager or to the player's controller manager. VR rows are visible only while VR is active. The
 * TrackIR row is visible only when the reported status is not NONE. Both are kept current by
 * manager events subscribed at injection.
 */
using UnityEngine;

public class GamePrefsMenu : SubmenuBase {
	
	[Inject] public IGamePrefsMgr _mgr {get;set;}

	[Inject] public ISetting<Language> _settingLanguage { get; set; }
	[Inject(SGame.bTUTORIAL)] public ISetting<bool> _settingTut { get; set; }

	[Inject(SGame.eSCREEN_SHAKE)] public ISetting<ScreenShakeSetting> _settingScreenShake { get; set; }
	[Inject(SInput.bTRACKIR_ENABLED)] public ISetting<bool> _settingTrackIr { get; set; }
	/// <summary>
	/// Has no Inject attribute. SetupPlayerID resolves it for the player, so that must happen
	/// before Start binds the HUD button.
	/// </summary>
	public ISetting<HudWeaponsLayout> _settingHudLayout { get; set; }
	[Inject(SGame.bVR_TIPS)] public ISetting<bool> _settingVrTips { get; set; }
	[Inject(SGame.eVR_CAM_ROLL)] public ISetting<ScreenShakeSetting> _settingVrCamRoll { get; set; }
	[Inject(SGame.eVR_TUNNELLING)] public ISetting<TunnellingMode> _settingVrTunnelling { get; set; }
	[Inject] public ISetting<ReticleMode> _settingVrReticle { get; set; }
	
	private IPlayerCtrlMgr _ctrlMgr;
	private ITrackIrMgr __trackIrMgr;
	private IVRManager __vrMgr;

	/// <summary>
	/// Injection hooks VR switching and applies the current state at once; OnDestroy unhooks it.
	/// Before Start, the element checks in OnSwitchVR skip the unbuilt buttons.
	/// </summary>
	[Inject] public IVRManager _vrMgr { get {return __vrMgr;} set {
			__vrMgr = value;
			__vrMgr.onVrActivate.AddListener(OnSwitchVR);
			OnSwitchVR(__vrMgr.vrActive);
		} }
	/// <summary>
	/// Hooks TrackIR status changes and applies the current status at once. The current status is
	/// passed as both the new and the old value, and only the new value is read.
	/// </summary>
	[Inject] public ITrackIrMgr _trackIrMgr { get {return __trackIrMgr;} set {
			__trackIrMgr = value;
			__trackIrMgr.onChangeStatus.AddListener(OnTrackIrChangeStatus);
			OnTrackIrChangeStatus(__trackIrMgr.status,_trackIrMgr.status);

		} }

	[SerializeField] Transform _prefsParent;

	/// <summary>
	/// Resolved on first use, so _playerID must already be set.
	/// </summary>
	private IPlayerCtrlMgr  ctrlMgr { get {
			if(_ctrlMgr == null){
				_ctrlMgr = injectionBinder.GetInstance<IPlayerCtrlMgr>(_playerID);
			}
			return _ctrlMgr;
		} }

	MenuButtonElement _hudLayout;
	MenuButtonElement _screenShake;
	MenuButtonElement _tutorial;
	MenuButtonElement _vrCamRoll;
	MenuButtonElement _vrReticleMode;
	MenuButtonElement _vrTunnellingMode;
	MenuButtonElement _vrTips;
	MenuLabelElement _vrHeader;
	MenuButtonElement _trackIr;

	protected override string kObj {get{return LangObjs.MENU_GAME;}}
	private string _kLangObj { get { return LangObjs.LANGUAGE; } }
	protected override Transform[] layoutsToRebuild {
		get {
			return new Transform[]{_prefsParent};
		}
	}

	/// <summary>
	/// When false, the tutorial button is never built and _tutorial stays null.
	/// </summary>
	[SerializeField, Tooltip("Don't allow the tutorial to be toggled in game!")] bool _showTutorial = true;

	public override void SetupPlayerID (PlayerID pid)
	{
		base.SetupPlayerID (pid);


		_settingHudLayout = injectionBinder.GetInstance<ISetting<HudWeaponsLayout>>(_playerID);
	}

	protected override void Start () {

		base.Start ();

		_hudLayout = SetupButton ( style.btnL, UI_NextLayout,
			_prefsParent, kObj, ctrlMgr.hudWeaponsLayout.ToString(), kObj, "hudLayout");

		_hudLayout.AddCallback(_settingHudLayout, _playerID);

		_screenShake = SetupButton ( style.btnL, UI_NextShake,
			_prefsParent, kObj, _mgr.shake.ToString(), kObj, "screenshake");

		_screenShake.AddCallback(_settingScreenShake, _playerID);

		if (_showTutorial) {
			_tutorial = SetupButton ( style.btnL, UI_ToggleTut,
				_prefsParent, kMiscObj, _mgr.tutorial?"on":"off", kObj, "tutorial");

			_tutorial.AddCallback(_settingTut, _playerID,"on","off");
		}

		_trackIr = SetupButton ( style.btnL, UI_ToggleTrackIr,
			_prefsParent, kMiscObj, _mgr.useTrackIr?"on":"off", kObj, "use_track_ir");

		_trackIr.AddCallback(_settingTrackIr, _playerID, "on","off");
		
		_vrHeader = SetupLabel(style.label, _prefsParent, kObj, "vr");
		_vrTunnellingMode = SetupButton( style.btnL, UI_NextVRTunnelling,
			_prefsParent, kObj, _mgr.vrTunnellingMode.ToString(),kObj,"vr_tunnelling");
		_vrTunnellingMode.AddCallback(_settingVrTunnelling, _playerID);
		
		_vrReticleMode = SetupButton( style.btnL, UI_NextVRReticle,
			_prefsParent, kObj, _mgr.vrReticleMode.ToString(),kObj,"vr_reticle");

		_vrReticleMode.AddCallback(_settingVrReticle, _playerID);
		
		_vrCamRoll = SetupButton( style.btnL, UI_NextVRCamRoll,
			_prefsParent, kObj, _mgr.vrCamRoll.ToString(),kObj,"vr_cam_roll");
		
		_vrCamRoll.AddCallback(_settingVrCamRoll, _playerID);

		_vrTips = SetupButton( style.btnL, UI_ToggleVRTips,
			_prefsParent, kMiscObj, _mgr.vrTipsOnStartup?"on":"off",kObj,"vr_tips");

		_vrTips.AddCallback(_settingVrTips, _playerID,"on","off");

		// Re-applies row visibility now that the buttons exist, because the calls made at
		// injection found them unbuilt.
		OnTrackIrChangeStatus (_trackIrMgr.status, _trackIrMgr.status);
		OnSwitchVR (_vrMgr.vrActive);

		PostLayout();
		
	}

	protected override void OnDestroy () {
		base.OnDestroy ();
		if(__vrMgr != null)__vrMgr.onVrActivate.RemoveListener(OnSwitchVR);
		if(__trackIrMgr != null)__trackIrMgr.onChangeStatus.RemoveListener(OnTrackIrChangeStatus);
	}

	void OnSwitchVR(bool stereo){
		// The Unity object checks skip elements that are null or destroyed, so this is safe to
		// call before Start or after teardown.
		if(_vrHeader)_vrHeader.gameObject.SetActive(stereo);
		if(_vrTunnellingMode)_vrTunnellingMode.gameObject.SetActive(stereo);
		if(_vrReticleMode)_vrReticleMode.gameObject.SetActive(stereo);
		if(_vrCamRoll)_vrCamRoll.gameObject.SetActive(stereo);
		if(_vrTips)_vrTips.gameObject.SetActive(stereo);
	}

	void OnTrackIrChangeStatus(TrackIrStatus current, TrackIrStatus old){
		// The TrackIR row hides when the status is NONE and shows for any other status.
		if(_trackIr)_trackIr.gameObject.SetActive(current != TrackIrStatus.NONE);
	}
	
	void UI_ToggleVRTips(){
		if(!isOpen)return;
		_mgr.vrTipsOnStartup = !_mgr.vrTipsOnStartup;
	}

	void UI_NextLayout(){
		if(!isOpen)return;
		// Each UI_Next handler steps its enum to the next value through Tools.NextEnumValue and
		// stores it.
		ctrlMgr.hudWeaponsLayout = Tools.NextEnumValue<HudWeaponsLayout>(ctrlMgr.hudWeaponsLayout, false);
	}

	void UI_NextShake(){
		if(!isOpen)return;
		_mgr.shake = Tools.NextEnumValue<ScreenShakeSetting>(_mgr.shake, false);
	}

	void UI_NextVRCamRoll(){
		if(!isOpen)return;
		_mgr.vrCamRoll = Tools.NextEnumValue<ScreenShakeSetting>(_mgr.vrCamRoll, false);
	}
	void UI_NextVRReticle(){
		if(!isOpen)return;
		_mgr.vrReticleMode = Tools.NextEnumValue<ReticleMode>(_mgr.vrReticleMode, false);
	}
	void UI_NextVRTunnelling(){
		if(!isOpen)return;
		_mgr.vrTunnellingMode = Tools.NextEnumValue<TunnellingMode>(_mgr.vrTunnellingMode, false);
	}

	void UI_ToggleTut(){
		if(!isOpen)return;
		_mgr.tutorial = !_mgr.tutorial;
	}

	void UI_ToggleTrackIr() {
		if(!isOpen)return;
		
		_mgr.useTrackIr = !_mgr.useTrackIr;
	}
}
