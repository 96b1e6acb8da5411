/*
 * Runs a main menu whose choices all end in StartCmp, which dispatches the campaign start signal
 * with one entry for PlayerID.ONE. Start builds one ship button per player actor and one button
 * per difficulty level. The private state property opens and closes the settings, log, ship
 * selection and credits panels to match the chosen state. Injection must finish before Start,
 * because Start reads the actors cached by the playerMgr setter and the unlock, level, lang and
 * prefs managers. Player one's cancel and menu input send the menu back to NONE, and OnDestroy
 * unhooks those listeners.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Rewired;
using SL0;

// Signals
using CampaignStartSignal = CampaignStartSignal<System.Collections.Generic.Dictionary<PlayerID, PlayerSpawnData>>;
using levelIDsMEvent = UnityEngine.Events.UnityEvent<LevelID[]>;


// Anything that has a gui in the level.
[RequireComponent(typeof(CanvasGroup))]
public class GuiMainMenu : GuiBase, IGuiMainMenu {

	// Campaign additional signals
	[Inject]
	public CampaignStartSignal	start			{ get; set; }

	// Injections
	[Inject]
	public ICtrlMgr				_ctrlMgr		{ get; set; }
	[Inject (PlayerID.ONE)]
	public IPlayerCtrlMgr		_p1CtrlMgr		{ get; set; }
	[Inject (PlayerID.TWO)]
	public IPlayerCtrlMgr		_p2CtrlMgr		{ get; set; }
	[Inject (PlayerID.THREE)]
	public IPlayerCtrlMgr		_p3CtrlMgr		{ get; set; }
	[Inject (PlayerID.FOUR)]
	public IPlayerCtrlMgr		_p4CtrlMgr		{ get; set; }

	private IInputReader _hardInput;

	[Inject (PlayerID.ONE)]
	public IInputReader input {
		get { return _hardInput; }
		set {
			_hardInput = value;
			// Both UI cancel and the menu button route to Cancel; OnDestroy removes the listeners.
			_hardInput.onUICancel.AddListener(Cancel);
			_hardInput.onMenu.AddListener(Cancel);

		}
	}

	[Inject]
	public IPlayerManager		playerMgr		{ 
		get {
			return _playerMgr;
		}
		set {
			_playerMgr = value;
			// The actor list is cached here for Start's ship buttons, so this setter has to run
			// before Start.
			_playerActors = _playerMgr.actors;
		}
	}

	[Inject]
	public IUnlockMgr			_unlocksMgr		{ get; set; }

	[Inject]
	public IGamePrefsMgr		_gamePrefsMgr	{ get; set; }

	[Inject]
	public ILangMgr				_langMgr		{ get; set; }

	[Inject]
	public ILevelMgr			_levelMgr		{ get; set; }

	ReadOnlyCollection<ActorMeta> _playerActors;
	IPlayerManager _playerMgr;
	Controller[] _ctrls;

	enum MainMenuState  { NONE, SETTINGS, SELECTPLAYER, CREDITS, LOG }
	MainMenuState _state = MainMenuState.NONE;
	/// <summary>
	/// Every assignment, even of the current value, first re-enables the controls under the
	/// tutorial modal, hides that modal and swaps credits against the rest of the menu. Each case
	/// then opens its own panel and closes the others; for example, SETTINGS to LOG closes
	/// settings, opens log and hides the campaign panel.
	/// </summary>
	MainMenuState state {
		get { return _state; }
		set {
			_state = value;
			// Reset
			underModalGroup.interactable = true;
			if (tutModal.activeSelf) {	tutModal.SetActive(false); }

			notCredits.SetActive(value != MainMenuState.CREDITS);
			credits.SetActive(value == MainMenuState.CREDITS);

			switch (value) {
			case MainMenuState.NONE:
				if (settingsMenu.isOpen) { settingsMenu.Close(); }
				if (logMenu.isOpen) { logMenu.Close(); }
				if (campaign.activeSelf) { campaign.SetActive(false); }
				SelectLast(mainGroup.gameObject);
				break;
			case MainMenuState.SETTINGS:
				if (logMenu.isOpen) { logMenu.Close(); }
				if (!settingsMenu.isOpen) { settingsMenu.Open(); }
				if (campaign.activeSelf) { campaign.SetActive(false); }
				break;
			case MainMenuState.LOG:
				if (settingsMenu.isOpen) { settingsMenu.Close(); }
				if (!logMenu.isOpen) { logMenu.Open(); }
				if (campaign.activeSelf) { campaign.SetActive(false); }
				break;
			case MainMenuState.SELECTPLAYER:
				if (settingsMenu.isOpen) { settingsMenu.Close(); }
				if (logMenu.isOpen) { logMenu.Close(); }
				if (!campaign.activeSelf) {
					campaign.SetActive(true);
					// Selection moves into the campaign panel only when the panel was just shown.
					SelectPriority(campaign);
				}
				break;
			case MainMenuState.CREDITS:
				if (campaign.activeSelf) { campaign.SetActive(false); }
				Select(null, false);
				break;
			}

		}
	}

	protected override bool _switchable { get { return false; } }

	bool _active = true;
	/// <summary>
	/// Off stops pointer raycasts on this canvas and navigation in the current EventSystem;
	/// StartCmp turns it off, and Cancel does nothing while it is off.
	/// </summary>
	public bool active {
		get { return _active; }
		set {
			_active = value;
			GetComponent<CanvasGroup>().blocksRaycasts = value;
			EventSystem.current.sendNavigationEvents = value;
		}
	}
		

	[SerializeField] private GuiBase settingsMenu;
	[SerializeField] private GuiBase logMenu;

	// CMP Start
	[Header("Campaign")]
	[SerializeField] private UIInteractable cont;	// continue btn
	[SerializeField] private UIInteractable startCmp;
	[SerializeField] private GameObject campaign;			// parent of campaign panel. usually inactive
	[SerializeField] private PlayerSelectView selectPlayerHelper;
	[SerializeField] private UIInteractable playerSelectBtnPrefab;
	[SerializeField] private UIInteractable playerLockedBtnPrefab;

	// Tutorial
	[Header("Tutorial")]
	[SerializeField] private GameObject tutModal;			// parent of tut modal panel. usually inactive
	[SerializeField] private UIInteractable tutContinue;
	[SerializeField] private CanvasGroup underModalGroup;	// groups the interactables underneath the modal

	// Main Menu items
	[SerializeField] private CanvasGroup mainGroup;

	// Credits
	[Header("Credits")]
	[SerializeField] private GameObject credits;
	[SerializeField] private GameObject creditsRedux;
	[SerializeField] private GameObject notCredits;	// This is aLL the EXCEPT credits that we want to switch out

	// Update news
	[Header("Update News")]
	[SerializeField] private GameObject updateNewsPanel;
	[SerializeField] private LangText updateNewsMessage;
	string _updateNewsGuid;
	/// <summary>
	/// Resolved once and cached: the UPDATE_NEWS keys are scanned from last to first for the first
	/// key that is not KEY_TITLE. For example, keys [KEY_TITLE, a, b] give b, while null, no keys
	/// or only KEY_TITLE give an empty string, which is cached too because only null triggers the
	/// scan.
	/// </summary>
	string updateNewsGuid {
		get {
			if (_updateNewsGuid == null)
			{
				_updateNewsGuid = string.Empty;
				ReadOnlyCollection<string> keys = _langMgr.GetKeys(LangObjs.UPDATE_NEWS);
				if (keys != null && keys.Count > 0)
				{
					for (int i = keys.Count - 1; i >= 0; --i)
					{
						if (keys[i] != LangObjs.KEY_TITLE)
						{
							_updateNewsGuid = keys[i];
							break;
						}
					}
				}
			}

			return _updateNewsGuid;
		}
	}

	override protected void Awake() {
		base.Awake();

		// Both panels are bound to player one, matching the injected input; rebinding menus are
		// hooked even when inactive.
		settingsMenu.SetupPlayerID(PlayerID.ONE);
		logMenu.SetupPlayerID(PlayerID.ONE);
		foreach (RebindingMenu rm in settingsMenu.GetComponentsInChildren<RebindingMenu>(true)) { SetupRebindingMenu(rm); }
	}


	protected override void Start () {
		base.Start();

		// Set up camera stuff
		var camCtrl = transform.parent.gameObject.GetInterfaceInChildren<ICameraController>();
		SetupCamera(camCtrl.camGuiMono, camCtrl.camGuiStereo);

		// This is set after the first actor whatever its lock state, so only the first actor, if
		// unlocked, goes through NewCmpModal and the tutorial prompt. Later unlocked ships turn
		// the tutorial off and start at once. If the first actor is locked, no button offers the
		// tutorial.
		bool freeTried = false;

		foreach (var actorMeta in _playerActors) {
			bool unlocked = _unlocksMgr.IsUnlocked(UnlockCat.CLASS, actorMeta.guid);
			string playerName = actorMeta.name;

			var btn = Instantiate(unlocked ? playerSelectBtnPrefab : playerLockedBtnPrefab);
			btn.transform.SetParent(selectPlayerHelper.shipBtnParent, false);
			btn.gameObject.GetComponentsInChildren<LangText>(true)[0].Set(playerName, LangObjs.KEY_NAME);
			ListenToInteractable(btn);

			// Locked ships still get a selectable button that shows the unlock method, with no
			// click action.
			if (unlocked) {

				if (freeTried == false) {
					// Try the new game, haha
					btn.onClick.AddListener((x)=> {
						var psd = new PlayerSpawnData();
						psd.name = playerName;
						psd.mode = SaveMode.PREFAB;
						psd.level = 0;	// New Cmp
						NewCmpModal(psd);
					});
				} else {
					btn.onClick.AddListener((x)=> {
						_gamePrefsMgr.tutorial = false;

						var psd = new PlayerSpawnData();
						psd.name = playerName;
						psd.mode = SaveMode.PREFAB;
						psd.level = 0;	// New Cmp
						StartCmp(psd);
					});
				}

				btn.onSelect.AddListener((x) => { selectPlayerHelper.shipInfo.Set(playerName, LangObjs.KEY_SHORTINFO); });
			} else {
				btn.onSelect.AddListener((x) => { selectPlayerHelper.shipInfo.Set(playerName, LangObjs.KEY_UNLOCKMETHOD); });
			}

			freeTried = true;
		}

		// Experiment with setting up the difficulty buttons

		if (selectPlayerHelper.difficultyBtnParent != null && selectPlayerHelper.difficultyHeader != null && selectPlayerHelper.difficultyInfo != null) {
			// The bound is inclusive: a maxDifficulty of 2 makes three buttons, labelled 0, 1 and
			// 2.
			for (int i = 0; i <= _levelMgr.maxDifficulty; ++i) {
				var btn = Instantiate(playerSelectBtnPrefab);
				btn.transform.SetParent(selectPlayerHelper.difficultyBtnParent, false);
				btn.gameObject.GetComponentInChildren<LangText>(true).Set(LangObjs.DIFFICULTY, i.ToString());
				ListenToInteractable(btn);

				// The loop counter is copied because every lambda would otherwise share the single
				// i, which ends at maxDifficulty + 1.
				int thisDiff = i;
				btn.onClick.AddListener((x)=> {
					_gamePrefsMgr.campaignDifficulty = thisDiff;
					selectPlayerHelper.difficultyHeader.Set(LangObjs.DIFFICULTY, thisDiff.ToString());
					selectPlayerHelper.difficultyInfo.Set(LangObjs.DIFFICULTY, string.Format(LangObjs.SUBKEY_FMT, thisDiff.ToString(), LangObjs.KEY_SHORTINFO));
				});

				// Init as default diff
				if (i == _levelMgr.difficulty) {
					// For the current difficulty only the header and info are preset; the stored
					// preference changes only on click.
					selectPlayerHelper.difficultyHeader.Set(LangObjs.DIFFICULTY, i.ToString());
					selectPlayerHelper.difficultyInfo.Set(LangObjs.DIFFICULTY, string.Format(LangObjs.SUBKEY_FMT, i.ToString(), LangObjs.KEY_SHORTINFO));
				}
			}
		}


		// Setup input
		_ctrlMgr.onControllersUpdated.AddListener(OnControllersUpdated);
		// The first call is made directly, so the current controllers are handled now and not only
		// on the next change.
		OnControllersUpdated(_ctrlMgr.controllers);

		// News is shown only for a key that differs from the one UI_DismissUpdateNews last stored.
		if (!string.IsNullOrEmpty(updateNewsGuid) && updateNewsGuid != _gamePrefsMgr.lastUpdateNews)
		{
			updateNewsMessage.Set(LangObjs.UPDATE_NEWS, updateNewsGuid);
			// The panel is hidden, its RectTransform is marked for a layout rebuild and it is
			// shown again, so it lays out around the new message.
			updateNewsPanel.SetActive(false);
			LayoutRebuilder.MarkLayoutForRebuild(updateNewsPanel.transform as RectTransform);
			updateNewsPanel.SetActive(true);
		}
		else
		{
			updateNewsPanel.SetActive(false);
		}
		
		// Disable continue
		if (playerMgr.levelToLoad < 0) {
			// A negative levelToLoad hides Continue, and selection starts on the new campaign
			// button.
			cont.gameObject.SetActive(false);
			Select(startCmp, false);
		}
	}

	public void SetupRebindingMenu(RebindingMenu rm) {
		// While a rebinding menu is open, button sounds, the controls under the modal, cancel and
		// tabbing are turned off; closing it restores them.
		rm.onToggle.AddListener(x => {
			btnSoundsPaused = x;
			underModalGroup.interactable = !x;
			listenToCancel = !x;
			allowTabbing = !x;
		});
	}

	void OnControllersUpdated(Controller[] ctrls) {
	}


	// Unity events

	public void UI_Campaign () {
		state = MainMenuState.SELECTPLAYER;
	}

	public void UI_Settings () {
		// Pressing the same button again goes back to NONE.
		if (state != MainMenuState.SETTINGS) {
			state = MainMenuState.SETTINGS;
		} else {
			state = MainMenuState.NONE;
		}
	}

	public void UI_Log() {
		if (state != MainMenuState.LOG) {
			state = MainMenuState.LOG;
		} else {
			state = MainMenuState.NONE;
		}
	}

	public void UI_Quit () {
		Application.Quit ();
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		if (_ctrlMgr != null) {
			_ctrlMgr.onControllersUpdated.RemoveListener(OnControllersUpdated);
		}
		if (_hardInput != null) {
			_hardInput.onUICancel.RemoveListener(Cancel);
			_hardInput.onMenu.RemoveListener(Cancel);
		}
	}

	//-------------------------------------------------------------------------

	public void UI_NewCmpModal () {
		var psd = new PlayerSpawnData();
		psd.name = "Player";
		psd.mode = SaveMode.PREFAB;
		psd.level = 0;	// New Cmp
		NewCmpModal(psd);
	}

	/// <summary>
	/// With the tutorial on, the modal blocks the menu and the player must confirm, which starts
	/// the ship kept here; otherwise the campaign starts right away.
	/// </summary>
	private void NewCmpModal(PlayerSpawnData psd) {
		if (_gamePrefsMgr.tutorial) {
			// The name is kept for UI_StartCmp, which builds the spawn data again from it.
			_newCmpName = psd.name;
			// Pop up a modal and block
			underModalGroup.interactable = false;
			tutModal.SetActive(true);
			UIWarn();
			Select(tutContinue, false);
		} else {
			StartCmp(psd);
		}
	}

	string _newCmpName = "Player";

	/// Mainly does prep for starting the game and fires off start game signal
	public void UI_StartCmp () {
		var psd = new PlayerSpawnData();
		psd.name = _newCmpName;
		psd.mode = SaveMode.PREFAB;
		psd.level = 0;	// New Cmp
		StartCmp(psd);
	}

	private void StartCmp(PlayerSpawnData psd) {
		active = false;
		Dictionary<PlayerID, PlayerSpawnData> players = new Dictionary<PlayerID,PlayerSpawnData>() { { PlayerID.ONE, psd }, };
		start.Dispatch(players, false);
	}

	public void UI_Continue () {
		// Continue uses SAVE mode at the player manager's level, where new campaigns use PREFAB
		// mode at level 0.
		StartCmp(new PlayerSpawnData() { name = "Player", mode = SaveMode.SAVE, level = playerMgr.levelToLoad });
	}

	public void UI_DisableTutorial() {
		// The preference is cleared before the campaign starts.
		_gamePrefsMgr.tutorial = false;
		UI_StartCmp();
	}
		
	/// Listens to cancel button, resets to menu
	protected override void Cancel(InputEvent evt) {
		//Toggle off the main menu if cancel is pressed
		if (active && listenToCancel) {
			// Panels and credits close, and selection returns to the main group, as in the NONE
			// case.
			state = MainMenuState.NONE;
			UIDismiss();
		}
	}

	public void UI_Credits() {
		state = MainMenuState.CREDITS;
	}

	public void UI_DismissUpdateNews()
	{
		updateNewsPanel.SetActive(false);
		// Storing the key keeps the panel hidden on later starts until a different news key
		// appears.
		_gamePrefsMgr.lastUpdateNews = updateNewsGuid;
		SelectLast(null);
	}
}
