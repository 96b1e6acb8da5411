/*
 * Builds a per-player controls submenu with three parts: toggle buttons and sliders for input
 * preferences, buttons for connected non-keyboard controllers, and a joystick layout picker with a
 * separate apply step. Each UI handler writes straight into the player's controller manager, and
 * each element is also bound to a per-player setting. SetupPlayerID must run before Start, because
 * Start reads the manager resolved there. The highlighted layout stays in _selectedLayout until it
 * is applied. The diagram, layout button and warning are redrawn from it whenever the layout, the
 * controller or the custom-map state changes.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ControlMenu : SubmenuBase {	
	/// <summary>
	/// Resolved per player in SetupPlayerID. Every toggle, slider and layout step reads and writes
	/// through it.
	/// </summary>
	private IPlayerCtrlMgr _pCtrlMgr;
	private IInputReader _input;
	private ICtrlMgr _ctrlMgr;

	[SerializeField] private Transform _prefsParent;
	[SerializeField] private Transform _layoutsParent;
	[SerializeField] private GameObject _layoutsLabel;
	[SerializeField] private Transform _controllersParent;
	[SerializeField] private GameObject _rebindingBtn;
	[SerializeField] private LangText _layoutDescs;
	[SerializeField] private GameObject _applyWarning;

	private CtrlLayoutGUI[] _ctrlLayoutGuis;
	private SL0.RebindingMenu _rebinding;

	/// <summary>
	/// Finds the first RebindingMenu among the children, inactive ones included, and hooks its
	/// toggle event once. A RebindingMenu child must exist, because an empty result makes [0]
	/// throw.
	/// </summary>
	private SL0.RebindingMenu rebinding	{
		get	{
			if (_rebinding == null) {
				_rebinding = GetComponentsInChildren<SL0.RebindingMenu>(true)[0];
				_rebinding.onToggle.AddListener(OnRebindingMenuFocus);
			}
			return _rebinding;
		}
	}

	protected override string kObj { get { return LangObjs.MENU_CTRLS; } }
	private const string LAYOUTS_OBJ = "layouts";
	
	[Inject]
	public ICtrlMgr ctrlMgr {
		// Subscribes and then builds the controller buttons from the current list at once, so the
		// buttons exist before the first update event arrives.
		set	{
			_ctrlMgr = value;
			_ctrlMgr.onControllersUpdated.AddListener(OnControllersUpdated);
			OnControllersUpdated(_ctrlMgr.controllers);
		}
	}

	[Inject(SInput.bAUTOLEVEL)] public ISetting<Dictionary<PlayerID, bool>> _settingAutolevel { get; set; }
	[Inject(SInput.bCTRL_INVERT_Y)] public ISetting<Dictionary<PlayerID, bool>> _settingCInvY { get; set; }
	[Inject(SInput.bMAP_ZOOM)] public ISetting<Dictionary<PlayerID, bool>> _settingMapZoom { get; set; }
	[Inject(SInput.bMOUSE_INVERT_Y)] public ISetting<Dictionary<PlayerID, bool>> _settingMInvY { get; set; }
	[Inject(SInput.bSMOOTH_MOUSE)] public ISetting<Dictionary<PlayerID, bool>> _settingSmoothMouse { get; set; }
	[Inject(SInput.bSNAP_ROLL)] public ISetting<Dictionary<PlayerID, bool>> _settingSnapRoll { get; set; }
	[Inject(SInput.fCTRL_AIM_ACCEL)] public ISetting<Dictionary<PlayerID, float>> _settingCAimAccel { get; set; }
	[Inject(SInput.fCTRL_MOVE_ACCEL)] public ISetting<Dictionary<PlayerID, float>> _settingCMoveAccel { get; set; }
	[Inject(SInput.fMOUSE_ACCEL)] public ISetting<Dictionary<PlayerID, float>> _settingMAccel { get; set; }
	[Inject(SInput.fMOUSE_SENSITIVITY)] public ISetting<Dictionary<PlayerID, float>> _settingMSens { get; set; }
	[Inject(SInput.fSMOOTH_TIME)] public ISetting<Dictionary<PlayerID, float>> _settingSmoothTime { get; set; }

	/// <summary>
	/// Kept for its change listener, which OnDestroy removes. When the stored layout changes
	/// elsewhere, the layout button and diagram follow.
	/// </summary>
	[Inject(SInput.sCTRL_LAYOUT)] public ISetting<Dictionary<PlayerID, string>> _settingCLayoutName { set {
		_cLayoutName = value;
		value.onChange.AddListener(UpdateCtrlLayoutName);
	} }
	private ISetting<Dictionary<PlayerID, string>> _cLayoutName;

	/// <summary>
	/// Resolves this player's controller manager and input reader. Start depends on both, so this
	/// must run first.
	/// </summary>
	public override void SetupPlayerID (PlayerID pid)
	{
		base.SetupPlayerID (pid);
		_pCtrlMgr = injectionBinder.GetInstance<IPlayerCtrlMgr>(pid);
		_input = injectionBinder.GetInstance<IInputReader>(pid);
		_input.onUICancel.AddListener(OnCancel);
	}

	/// <summary>While the rebinding panel is up this page takes cancel: it closes only the panel.</summary>
	void OnCancel(InputEvent evt) {
		// Reads the backing field rather than the property, so a cancel never creates the
		// rebinding menu or hooks it.
		if (_rebinding != null && _rebinding.gameObject.activeSelf) { _rebinding.Close(); }
	}

	protected override Transform[] layoutsToRebuild {
		get {
			return new Transform[]{_prefsParent,_layoutsParent,_controllersParent};
		}
	}

	MenuButtonElement _autolevel;
	MenuButtonElement _snapRoll;
	
	MenuButtonElement _mouseInvertedY;
	MenuButtonElement _ctrlInvertedY;

	MenuButtonElement _mapZoom;

	MenuBidirectionalApplyElement _ctrlLayout;
	/// <summary>
	/// The layout highlighted in the picker. It can differ from the layout applied in _pCtrlMgr
	/// until UI_ApplyLayout runs.
	/// </summary>
	string _selectedLayout;

	protected override void Start ()
	{
		base.Start ();
		// Localisation keys for the two toggle states. The same pair is passed to AddCallback for
		// the bound setting.
		string tOn = "on";
		string tOff = "off";

		_autolevel = SetupButton (style.btnL,UI_ToggleAutolevel,
			_prefsParent, kMiscObj, _pCtrlMgr.autolevel?tOn:tOff, kObj, "autolevel");

		_autolevel.AddCallback(_settingAutolevel,_playerID,tOn,tOff);

		_snapRoll = SetupButton (style.btnL,UI_ToggleSnapRoll,
			_prefsParent, kMiscObj, _pCtrlMgr.snapRoll?tOn:tOff, kObj, "snap_roll");

		_snapRoll.AddCallback(_settingSnapRoll,_playerID,tOn,tOff);
		
		_mouseInvertedY = SetupButton (style.btnL,UI_ToggleMouseY,
			_prefsParent, kObj, _pCtrlMgr.mouseInverted?("inverted_true"):("inverted_false"), kObj, "invert_mouse");

		_mouseInvertedY.AddCallback(_settingMInvY,_playerID,"inverted_true","inverted_false");
		
		string ctrlKey = _pCtrlMgr.mouseInverted?("invert_ctrl"):("invert_ctrl");
		string ctrlObj = _pCtrlMgr.ctrlInverted?("inverted_true"):("inverted_false");

		_ctrlInvertedY = SetupButton (style.btnL,UI_ToggleCtrlY,
			_prefsParent, kObj, ctrlObj, kObj, ctrlKey);
		
		_ctrlInvertedY.AddCallback(_settingCInvY,_playerID,"inverted_true","inverted_false");


		_mapZoom = SetupButton (style.btnL,UI_ToggleMapZoom,
			_prefsParent, kObj, _pCtrlMgr.mapZoom?"map_zoom":"map_move", kObj, "map_mode");

		_mapZoom.AddCallback(_settingMapZoom,_playerID,"map_zoom","map_move");

		SetupLabel (style.label, _prefsParent, kObj, "mouse");

		SetupMisc (style.divider,_prefsParent);

		// Slider ranges: sensitivity runs from 0.1 to 2, acceleration from 0 to 2 and smoothing
		// from 0.1 to 0.5.
		SetupSlider(style.slider, UI_MouseSensitivity, _prefsParent, _pCtrlMgr.mouseSensitivity, 0.1f, 2f, kObj,"sensitivity").AddCallback(_settingMSens,_playerID);

		SetupSlider(style.slider, UI_MouseAccel, _prefsParent, _pCtrlMgr.mouseAccel, 0f, 2f, kObj, "accel_mouse").AddCallback(_settingMAccel,_playerID);

		SetupSlider(style.slider, UI_MouseSmoothTime, _prefsParent, _pCtrlMgr.mouseSmoothTime, 0.1f, 0.5f, kObj, "smoothing_mouse").AddCallback(_settingSmoothTime,_playerID);
		
		SetupLabel (style.label, _prefsParent, kObj, "ctrl");

		SetupMisc (style.divider,_prefsParent);

		// This slider spans -3 to 0.
		MenuSliderElement msAim = SetupSlider(style.slider, UI_CtrlAimSensitivity, _prefsParent, _pCtrlMgr.ctrlAimSensitivity, -3f, 0, kObj,"sensitivity");
		msAim.AddCallback(_settingCAimAccel,_playerID);


		// Inactive diagrams are included, because UpdateCtrlLayout switches them on and off.
		_ctrlLayoutGuis = GetComponentsInChildren<CtrlLayoutGUI>(true);

		_selectedLayout = _pCtrlMgr.ctrlLayoutName;
		
		_ctrlLayout = SetupBidirApplyButton (style.bidirA,UI_PrevLayout,UI_NextLayout,UI_ApplyLayout,
			_layoutsParent,LAYOUTS_OBJ,_pCtrlMgr.ctrlLayoutName,kObj,LAYOUTS_OBJ);

		
		_applyWarning.SetActive(false);

		// Runs after _ctrlLayoutGuis and _ctrlLayout are set, because UpdateCtrlLayout uses both.
		UpdateCtrlLayout();

		PostLayout();


		// _started is set before PostOpen so that the custom-layout check runs here. PostOpen
		// calls made before Start return early, since the layout button does not exist yet.
		_started = true;
		PostOpen();					

	}
	bool _started;

	public override void PostOpen ()
	{
		base.PostOpen ();
		if(!_started)return;

		UpdateCustomLayoutName();

	}

	void UI_NextLayout() {
		List<string> cLayouts = _pCtrlMgr.ctrlLayoutNames;
		// Wraps forward through the list. With 3 layouts, index 2 becomes 3 and wraps to 0. A name
		// missing from the list, such as "CUSTOM", gives IndexOf -1, so the next layout is index
		// 0.
		int indxNew = cLayouts.IndexOf(_selectedLayout) + 1;
		if(indxNew >= cLayouts.Count)indxNew = 0;
		HighlightLayout(cLayouts[indxNew]);
	}
	
	void UI_PrevLayout() {
		List<string> cLayouts = _pCtrlMgr.ctrlLayoutNames;
		// Wraps backward. From index 0 the result is -1, which becomes Count-1. A missing name
		// gives -2, which also lands on the last entry; with 3 layouts that is index 2.
		int indxNew = cLayouts.IndexOf(_selectedLayout) - 1;
		if(indxNew < 0)indxNew = cLayouts.Count-1;
		HighlightLayout(cLayouts[indxNew]);
	}

	/// <summary>
	/// Previews a layout without committing it: redraws the button and diagram, shows the apply
	/// control, and shows the warning when the player has a custom map.
	/// </summary>
	void HighlightLayout(string cLName) {
		_selectedLayout = cLName;

		UpdateCtrlLayoutName();

		if(_pCtrlMgr.customCtrlMap){
			_applyWarning.SetActive(true);
		}

		_ctrlLayout.ToggleApply(true);
	}

	void UI_ApplyLayout() {
		// This is the only place the chosen layout is written to the manager. Afterwards the
		// warning and the apply control are hidden and focus goes back to the default element.
		_pCtrlMgr.ctrlLayoutName = _selectedLayout;
		
		_applyWarning.SetActive(false);
		_ctrlLayout.ToggleApply(false);
		Select(defaultElement,false);
	}


	/// <summary>
	/// Shows exactly one diagram, the first whose Match accepts the lowercased controller name, and
	/// draws the highlighted layout's actions on it. Later matches stay hidden, and if nothing
	/// matches every diagram is hidden. A null argument means the current controller.
	/// </summary>
	private void UpdateCtrlLayout(Controller ctrl = null){
		if(ctrl == null)ctrl = _pCtrlMgr.currentCtrl;

		string c = ctrl.name.ToLower();
		bool found = false;
		for(int i = 0; i < _ctrlLayoutGuis.Length; i++){
			var gui = _ctrlLayoutGuis[i];
			if(!found){
				if(gui.Match(c)){
					gui.gameObject.SetActive(true);
					gui.DrawLabels(_pCtrlMgr.GetLayoutActions(_selectedLayout),"input_actions");
					found = true;
				}else{
					gui.gameObject.SetActive(false);
				}
			}else{
				gui.gameObject.SetActive(false);
			}
			
		}

		bool ctrlIsJoystick = ctrl.type == ControllerType.Joystick;

		// The layout picker and its label appear only for joysticks.
		_ctrlLayout.gameObject.SetActive (ctrlIsJoystick);
		_layoutsLabel.SetActive (ctrlIsJoystick);
	}

	/// <summary>
	/// Matches the setting's change-event signature. Given a dictionary, it takes this player's
	/// entry, and the indexer throws if the player is absent. Given null, as HighlightLayout
	/// passes, it redraws the current selection.
	/// </summary>
	private void UpdateCtrlLayoutName(Dictionary<PlayerID, string> val = null){
		if (val != null) {
			UpdateCtrlLayoutName(val[_playerID]);
		} else {
			UpdateCtrlLayoutName(_selectedLayout);
		}
	}

	/// <summary>
	/// A null or empty name keeps the previous selection, but the button and diagram are still
	/// refreshed.
	/// </summary>
	private void UpdateCtrlLayoutName(string lName){
		if (!string.IsNullOrEmpty(lName)) {
			_selectedLayout = lName;
		}
		_ctrlLayout.SetValue(LAYOUTS_OBJ, _selectedLayout);
		UpdateCtrlLayout();
	}

	/// <summary>
	/// For a joystick with a custom map, shows "CUSTOM" in place of a layout name and hides the
	/// apply control and the warning. Because "CUSTOM" is not in the layout list, cycling from it
	/// starts at either end.
	/// </summary>
	private void UpdateCustomLayoutName(){
		if (_pCtrlMgr.currentCtrl.type == ControllerType.Joystick && _pCtrlMgr.customCtrlMap) {
			UpdateCtrlLayoutName("CUSTOM");
			_ctrlLayout.ToggleApply(false);
			_applyWarning.SetActive(false);
		}
	}

	/// <summary>
	/// Indexed like the controllers array, so entries for unsupported types stay null.
	/// </summary>
	MenuButtonElement[] _ctrlBtns;

	//--------------------------ON BUTTON AND SLIDER PRESSES-------------------------//
	
	void OnControllersUpdated(Controller[] ctrls){
		// Rebuilds the list from scratch on every update by destroying the previous buttons first.
		foreach(Transform child in _controllersParent)Destroy(child.gameObject);
		
		_ctrlBtns = new MenuButtonElement[ctrls.Length];
		for(int i = 0; i < ctrls.Length; i++){			
			if (IsControllerTypeSupported (ctrls[i].type)) {
				// Copied into locals so that each lambda captures its own index and controller
				// rather than the shared loop variable.
				int index = i;
				Controller ctrl = ctrls [i];
			
				_ctrlBtns [i] = SetupButton (style.btnS, () => {
					_pCtrlMgr.SetController (ctrl);
					UpdateCtrlLayout (ctrl);
					// A press switches the player to that controller, redraws its diagram and
					// keeps focus on the pressed button.
					Select (_ctrlBtns [index].defaultSelection, true);
				}, _controllersParent, " ", ctrl.name);
			}

		}

		PostLayout ();
	}

	/// <summary>
	/// Every controller type except the keyboard gets a button.
	/// </summary>
	bool IsControllerTypeSupported(ControllerType ctrlType){
		return ctrlType != ControllerType.Keyboard;
	}


	void UI_ToggleAutolevel(){
		// Each UI_ handler ignores input while the menu is closed and otherwise writes the new
		// value to the player's controller manager.
		if(!isOpen)return;

		_pCtrlMgr.autolevel = !_pCtrlMgr.autolevel;
	}

	void UI_ToggleSnapRoll(){
		if(!isOpen)return;
		
		_pCtrlMgr.snapRoll = !_pCtrlMgr.snapRoll;
	}

	public void UI_ToggleMouseY() {
		if(!isOpen)return;
		_pCtrlMgr.mouseInverted = !_pCtrlMgr.mouseInverted;
	}

	public void UI_ToggleCtrlY() {		
		if(!isOpen)return;
		_pCtrlMgr.ctrlInverted = !_pCtrlMgr.ctrlInverted;
	}

	public void UI_ToggleMapZoom() {		
		if(!isOpen)return;

		_pCtrlMgr.mapZoom = !_pCtrlMgr.mapZoom;
	}
	
	private void UI_MouseSensitivity(float f) {
		if(!isOpen)return;
		_pCtrlMgr.mouseSensitivity = f;
	}

	private void UI_MouseAccel(float f) {
		if(!isOpen)return;
		_pCtrlMgr.mouseAccel = f;
	}

	private void UI_MouseSmoothTime(float f) {
		if(!isOpen)return;
		
		_pCtrlMgr.mouseSmoothTime = f;
	}

	private void UI_CtrlAimSensitivity(float f) {
		if(!isOpen)return;
		_pCtrlMgr.ctrlAimSensitivity = f;
	}

	private void UI_CtrlMoveSensitivity(float f) {
		if(!isOpen)return;
		_pCtrlMgr.ctrlMoveSensitivity = f;
	}

	public void UI_LaunchRebindingMenu() {
		if(!isOpen)return;

		// Going through the property hooks the rebinding menu's toggle event the first time it
		// opens.
		rebinding.Open();
	}

	/// <summary>
	/// Runs when the rebinding panel opens or closes and dispatches the modal state. On close it
	/// re-checks the custom-map state and returns focus to the rebinding button.
	/// </summary>
	private void OnRebindingMenuFocus(bool focus){
		if(!isOpen)return;

		onModal.Dispatch(this, focus, focus);

		if(!focus){
			UpdateCustomLayoutName();
			Select (_rebindingBtn, false);
		}
	}

	/// <summary>
	/// Removes the listeners added during injection and setup. The null checks cover an object
	/// destroyed before those steps ran.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if(_ctrlMgr != null)_ctrlMgr.onControllersUpdated.RemoveListener(OnControllersUpdated);
		if(_input != null)_input.onUICancel.RemoveListener(OnCancel);
		if(_cLayoutName != null)_cLayoutName.onChange.RemoveListener(UpdateCtrlLayoutName);
	}
}
