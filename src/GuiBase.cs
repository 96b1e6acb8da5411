using FMODUnity;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of the menus. Opening and closing show and hide it (by its CanvasGroup where _switchAlpha,
/// else by activating its object), pause the game's time where _pausesGame, and tell the player's
/// MenuToggleSignal. Once it has its player and its injections, in either order, that player's UI
/// cancel reaches Cancel while it is open. Selection goes through the EventSystem; the menu keeps
/// the last object selected in it and plays the click, select, warning and dismiss sounds.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public abstract class GuiBase : View {

	[Inject]
	public IInjectionBinder injectionBinder { get; set; }
	[Inject]
	public ITime time { get; set; }
	[Inject]
	public IVRManager vrManager { get; set; }

	[Header("Gui")]
	[SerializeField] GameObject _defaultSelection;
	[SerializeField, EventRef] string _clickSound;
	[SerializeField, EventRef] string _selectSound;
	[SerializeField, EventRef] string _warnSound;
	[SerializeField, EventRef] string _dismissSound;

	protected virtual bool _pausesGame { get { return false; } }
	protected virtual bool _switchAlpha { get { return false; } }
	/// <summary>Whether Cancel closes it; a root menu stays.</summary>
	protected virtual bool _switchable { get { return true; } }

	protected bool listenToInput = true;
	protected bool listenToCancel = true;
	protected bool allowTabbing = true;
	protected bool btnSoundsPaused = false;

	protected IInputReader _input;
	protected PlayerID _playerID;
	bool _hasPlayer;
	MenuToggleSignal _menuToggle;
	GameObject _lastSelected;
	bool _muteSelect;
	Camera _camMono;
	Camera _camStereo;

	public bool isOpen { get; private set; }
	/// <summary>The GUI camera it is seen through: the stereo one while VR is on.</summary>
	public Camera guiCamera { get; private set; }

	protected override void Awake() {
		base.Awake();
		ConnectPlayer();
		if (_switchAlpha) { Show(false); }
	}

	/// <summary>
	/// The buttons it holds (not those of a menu inside it) play its sounds and mark the last
	/// selection; buttons made later are handed to ListenToInteractable.
	/// </summary>
	protected override void Start() {
		base.Start();
		foreach (UIInteractable u in GetComponentsInChildren<UIInteractable>(true)) {
			if (u.GetComponentInParent<GuiBase>() == this) { ListenToInteractable(u); }
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (_input != null) { _input.onUICancel.RemoveListener(OnCancelInput); }
		if (vrManager != null) { vrManager.onVrActivate.RemoveListener(OnVrActivate); }
	}

	public void SetupPlayerID(PlayerID pid) {
		_playerID = pid;
		_hasPlayer = true;
		ConnectPlayer();
		PostSetupPlayerID(pid);
	}

	protected virtual void PostSetupPlayerID(PlayerID pid) {
	}

	void ConnectPlayer() {
		if (!_hasPlayer || injectionBinder == null || _input != null) { return; }
		_input = injectionBinder.GetInstance<IInputReader>(_playerID);
		_menuToggle = injectionBinder.GetInstance<MenuToggleSignal>(_playerID);
		_input.onUICancel.AddListener(OnCancelInput);
	}

	protected void SetupCamera(Camera mono, Camera stereo) {
		_camMono = mono;
		_camStereo = stereo;
		vrManager.onVrActivate.AddListener(OnVrActivate);
		OnVrActivate(vrManager.vrActive);
	}

	void OnVrActivate(bool vr) {
		guiCamera = vr ? _camStereo : _camMono;
	}

	public void Open() {
		if (isOpen) { return; }
		isOpen = true;
		Show(true);
		if (_pausesGame) { time.Pause(true); }
		if (_menuToggle != null) { _menuToggle.Dispatch(true); }
		PostOpen();
	}

	public void Close(bool dismissSound = false) {
		if (!isOpen) { return; }
		isOpen = false;
		Show(false);
		if (_pausesGame) { time.Pause(false); }
		if (_menuToggle != null) { _menuToggle.Dispatch(false); }
		if (dismissSound) { UIDismiss(); }
		PostClose();
	}

	protected virtual void PostOpen() {
		SelectDefault();
	}

	protected virtual void PostClose() {
	}

	void Show(bool on) {
		if (_switchAlpha) {
			CanvasGroup group = GetComponent<CanvasGroup>();
			group.alpha = on ? 1f : 0f;
			group.interactable = on;
			group.blocksRaycasts = on;
		} else {
			gameObject.SetActive(on);
		}
	}

	protected void ToggleInteraction(bool on) {
		GetComponent<CanvasGroup>().interactable = on;
	}

	void OnCancelInput(InputEvent evt) {
		if (isOpen && listenToInput) { Cancel(evt); }
	}

	protected virtual void Cancel(InputEvent evt) {
		if (listenToCancel && _switchable) {
			Close();
			UIDismiss();
		}
	}

	// Selection

	protected void ListenToInteractable(UIInteractable u) {
		u.playBtnClick = PlayClick;
		u.playBtnSelect = PlaySelect;
		u.onSelect.AddListener(x => { _lastSelected = x.gameObject; });
	}

	/// <summary>
	/// Selects an object, or a component's object, or nothing; programmatic selection plays the
	/// select sound only when asked.
	/// </summary>
	protected void Select(Object target, bool playSound) {
		GameObject go = target as GameObject;
		if (go == null && target is Component) { go = ((Component)target).gameObject; }
		if (go != null) { _lastSelected = go; }

		_muteSelect = !playSound;
		EventSystem.current.SetSelectedGameObject(go);
		_muteSelect = false;
	}

	/// <summary>
	/// The last object selected in the group (anywhere in the menu for null), else the group's first
	/// usable selectable.
	/// </summary>
	protected void SelectLast(GameObject group) {
		if (_lastSelected != null && _lastSelected.activeInHierarchy && (group == null || _lastSelected.transform.IsChildOf(group.transform))) {
			Select(_lastSelected, false);
		} else {
			SelectPriority(group != null ? group : gameObject);
		}
	}

	/// <summary>The first selectable under root that can be used, in hierarchy order.</summary>
	protected void SelectPriority(GameObject root) {
		foreach (Selectable s in root.GetComponentsInChildren<Selectable>()) {
			if (s.IsInteractable()) {
				Select(s, false);
				return;
			}
		}
	}

	protected void SelectDefault() {
		if (_defaultSelection != null) {
			Select(_defaultSelection, false);
		} else {
			SelectPriority(gameObject);
		}
	}

	// Sounds

	protected void PlayClick() {
		if (!btnSoundsPaused) { Play(_clickSound); }
	}

	protected void PlaySelect() {
		if (!btnSoundsPaused && !_muteSelect) { Play(_selectSound); }
	}

	protected void UIWarn() {
		Play(_warnSound);
	}

	protected void UIDismiss() {
		Play(_dismissSound);
	}

	void Play(string path) {
		Sound.PlayLocal(path, transform);
	}
}
