/*
 * Runs an in-level menu for one player. The first player to start binds its input, and
 * PostSetupPlayerID builds one tab per usable submenu found under this object. Tabs switch by
 * click or by the next and previous page inputs, and those inputs are heard only while the menu is
 * open. Quit, quit to menu and restart share one confirm modal whose button is rebound on each
 * use. Cancel closes that modal before it closes the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SL0;

using CampaignStartSignal = CampaignStartSignal<System.Collections.Generic.Dictionary<PlayerID, PlayerSpawnData>>;
using langMEvent = UnityEngine.Events.UnityEvent<LangObjs, string, string[]>;
using langEvent = UnityEngine.Events.UnityAction<LangObjs, string, string[]>;

public class GuiMenu : GuiBase, IGuiMenu {

	// Menu Header
	[Header("Menu")]
    [SerializeField] MenuTabElement _tabPrefab = null;
    [SerializeField] Transform _tabsParent = null;

    /// <summary>
    /// Tabs are keyed by submenu for selection, and the same submenus are kept in tab order for
    /// paging.
    /// </summary>
    Dictionary<SubmenuBase, MenuTabElement> _tabs = new Dictionary<SubmenuBase, MenuTabElement>();
    List<SubmenuBase> _tabsList = new List<SubmenuBase>();
    SubmenuBase _activeMenu;

	// Modal for confirmation buttons
    [SerializeField] private GameObject _confirmModal = null;
    [SerializeField] private UIInteractable _confirmBtn = null;
    [SerializeField] private UIInteractable _confirmNoTutBtn = null;
    [SerializeField] private LangText _confirmMsg = null;
	[SerializeField] private LangText _confirmBtnLabel = null;
	[SerializeField] private LangText _confirmBtnNoTutLabel = null;

	[Inject]
	public IGamePrefsMgr _gpMgr 				{ get; set; }

    [Inject(SGame.bTUTORIAL)]
    public ISetting<bool> _tutorial             { get; set; }

    [Inject(SDifficulty.bALLOW_SAVE_ANYWHERE)]
    public ISetting<bool> _allowSave            { get; set; }

    [Inject]
    public QuitToMenuSignal _quitToMenu         { get; set; }
    [Inject]
    public QuitSignal _quit                     { get; set; }
    [Inject]
    public ModeRestartSignal _restart           { get; set; }
    [Inject]
    public OnPlayerStartSignal _playerStart     { get; set; }

    [SerializeField] bool pauseTime = true;
    /// <summary>
    /// Whether opening pauses the game is set per object in the inspector.
    /// </summary>
    protected override bool _pausesGame { get { return pauseTime; } }
    protected override bool _switchAlpha { get { return true; } }

    string _kMiscObj { get { return LangObjs.MENU_MAIN; } }

    /// <summary>
    /// Its pages need its player, so without one it sleeps until SetupPlayerID; the first player
    /// to start in the level is its player, whose Menu press opens it or cancels.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        _playerStart.AddListener(OnPlayerStart);
        if (_input == null) { gameObject.SetActive(false); }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (_playerStart != null) { _playerStart.RemoveListener(OnPlayerStart); }
        if (_input != null) { _input.onMenu.RemoveListener(OnMenu); }
    }

    void OnPlayerStart(IPlayer_Mediator player) {
        if (_input != null) { return; }
        SetupPlayerID(player.playerID);
        _input.onMenu.AddListener(OnMenu);
    }

    void OnMenu(InputEvent evt) {
        // While open, a press closes the menu only if a submenu modal has not blocked input.
        if (!isOpen) { Open(); }
        else if (listenToInput) { Cancel(evt); }
    }

    /// ==== Additional methods for registering with input

    protected override void PostOpen() {
        base.PostOpen();

        // Page listeners live only while the menu is open; PostClose removes the same pair.
        _input.onUINextPage.AddListener(OnNextPage);
        _input.onUIPrevPage.AddListener(OnPrevPage);
        
        // The active submenu is hidden while the menu is closed, so it is shown again and told it
        // opened.
        if (_activeMenu) {
            _activeMenu.gameObject.SetActive(true);

            _activeMenu.PostOpen();
        }
    }

    protected override void PostClose() {
        base.PostClose();

        _input.onUINextPage.RemoveListener(OnNextPage);
        _input.onUIPrevPage.RemoveListener(OnPrevPage);

        if (_activeMenu) {
            _activeMenu.PreClose();
            _activeMenu.gameObject.SetActive(false);
        }
    }

	public void SetupRebindingMenu(RebindingMenu rm) {
		rm.onToggle.AddListener(x=> {
			allowTabbing = !x;
		});
	}

    void OnNextPage(InputEvent evt) {
        if (!allowTabbing) { return; }

        // IndexOf gives -1 when the active menu is not listed, so next page then lands on tab 0.
        int i = _tabsList.IndexOf(_activeMenu);
        i++;
        i = TabIndex(i);

        SwitchTo(_tabsList[i]);
    }

    void OnPrevPage(InputEvent evt) {
        if (!allowTabbing) { return; }

        int i = _tabsList.IndexOf(_activeMenu);
        i--;
        i = TabIndex(i);

        SwitchTo(_tabsList[i]);
    }

    /// <summary>
    /// Wraps at both ends; with 3 tabs, 3 becomes 0, -1 becomes 2, and other values pass through
    /// unchanged.
    /// </summary>
    int TabIndex(int i) {
        if (i >= _tabsList.Count) {
            return 0;
        }
        else if (i < 0) {
            return _tabsList.Count - 1;
        }
        return i;
    }

	// Unity event
	public void UI_ToggleVR() {
		vrManager.ToggleVR();
	}

    // Unity event
    public void UI_Resume() {
        Close(true);
    }

	// Unity event
    public void UI_QuitToMenu() {
    	ActivateModal(true);

		// Confirmation
		if (_allowSave.val) {
			// With save-anywhere on, the message names the continue option through a composite
			// key.
			_confirmMsg.Set(_kMiscObj, "confirm_quit_game_save", new string[] { LangText.ToCompKey(_kMiscObj, "cmp_continue") });
		} else {
			_confirmMsg.Set(_kMiscObj, "confirm_quit_game");
		}
		_confirmBtnLabel.Set(_kMiscObj, "quit_game");
        // Clearing first leaves this shared button with only one action, since quit, quit to menu
        // and restart all reuse it; the no-tutorial button belongs only to restart.
        _confirmBtn.onBtnClick.RemoveAllListeners();
        _confirmBtn.onBtnClick.AddListener(UI_QuitToMenuConfirm);
        _confirmNoTutBtn.gameObject.SetActive(false);
    }

    // Unity event
    public void UI_QuitToMenuConfirm() {
        ActivateModal(false);
        time.Pause(false);
        _quitToMenu.Dispatch(true);
    }

	// Unity event
    public void UI_Quit() {
    	ActivateModal(true);

		// Confirmation
		if (_allowSave.val) {
			_confirmMsg.Set(_kMiscObj, "confirm_quit_save");
		} else {
			_confirmMsg.Set(_kMiscObj, "confirm_quit");
		}

		_confirmBtnLabel.Set(_kMiscObj, "quit");
        _confirmBtn.onBtnClick.RemoveAllListeners();
        _confirmBtn.onBtnClick.AddListener(UI_QuitConfirm);
        _confirmNoTutBtn.gameObject.SetActive(false);
    }

    // Unity event
    public void UI_QuitConfirm() {
        _quit.Dispatch(true);
    }

    // Unity event
    public void UI_Restart() {
        ActivateModal(true);
        _confirmMsg.Set(_kMiscObj, "confirm_restart_game");
        _confirmBtnLabel.Set(_kMiscObj, "restart_game");
        _confirmBtn.onBtnClick.RemoveAllListeners();
        _confirmBtn.onBtnClick.AddListener(UI_RestartConfirm);
        // The extra no-tutorial restart is offered only while the tutorial setting is on.
        if (_tutorial.val) {
            _confirmNoTutBtn.gameObject.SetActive(true);
            _confirmBtnNoTutLabel.Set(_kMiscObj, "restart_game_no_tut");
            _confirmNoTutBtn.onBtnClick.RemoveAllListeners();
            _confirmNoTutBtn.onBtnClick.AddListener(UI_RestartConfirmNoTut);
        }
        else {
            _confirmNoTutBtn.gameObject.SetActive(false);
        }
    }

    // Unity event
    public void UI_RestartConfirm() {
        time.Pause(false);
        _restart.Dispatch(new SignalDummy());
	}

    // Unity event
	public void UI_RestartConfirmNoTut() {
		// The preference is already off when the restart is dispatched.
		_gpMgr.tutorial = false;
		UI_RestartConfirm();
	}

	public void UI_VrReset() {
		vrManager.ResetTracking();
	}

	// This depends on the player
    protected override void PostSetupPlayerID(PlayerID pid) {
        base.PostSetupPlayerID(pid);
        // Reactivates the object that Awake hid while no player was set.
        gameObject.SetActive(true);

        SubmenuBase firstSubmenu = null ;

        SubmenuBase[] submenus = GetComponentsInChildren<SubmenuBase>(true);
        foreach (var item in submenus) {
            // Only submenus that are enabled, active on their own and marked useMe get a tab, and
            // the first one found becomes the opening page. Each is hidden until SwitchTo shows
            // it.
            if (item.enabled && item.gameObject.activeSelf && item.useMe) {
                if (firstSubmenu == null) { firstSubmenu = item; }

                item.parent = this;
                item.SetupPlayerID(pid);

                // When y is set, this menu's controls and input are blocked; when z is set, cancel
                // is blocked. Clearing them restores both.
                item.onModal.AddListener((x,y,z) => { ToggleInteraction(!y); listenToInput = !y; listenToCancel = !z; });
                item.btnClick = PlayClick;
                item.btnHover = PlaySelect;

                var tab = Instantiate(_tabPrefab);
                tab.transform.SetParent(_tabsParent, false);
                tab.SetLabel(item.menuName.obj, item.menuName.key);
                tab.playBtnClick = PlayClick;
                tab.playBtnSelect = PlaySelect;
                SubmenuBase s = item;
                tab.onClick.AddListener(()=> { SwitchTo(s); });

                _tabs.Add(item, tab);
                _tabsList.Add(item);
                item.gameObject.SetActive(false);
            }
        }

        SwitchTo(firstSubmenu);
    }

    void SwitchTo(SubmenuBase menu) {
        // Switching to the current menu does nothing, so it is not closed and reopened.
        if (menu != _activeMenu) {
            if (_activeMenu) {
                _activeMenu.PreClose();
                _activeMenu.gameObject.SetActive(false);
                _tabs[_activeMenu].Select(false);
            }

            _activeMenu = menu;
            _tabs[_activeMenu].Select(true);
            _activeMenu.gameObject.SetActive(true);
            // Selection waits for SL0.Wait.eof and is skipped if the menu has closed meanwhile or
            // the submenu has no default element.
            StartCoroutine(SwitchDelayedSelect(_activeMenu));

            menu.PostOpen();
        }
    }

    IEnumerator SwitchDelayedSelect(SubmenuBase menu) {
        yield return SL0.Wait.eof;

        GameObject toSel = menu.defaultElement;
        if (toSel != null && isOpen) {
            Select(toSel, false);
        }
    }

    /// Adds the ability to dismiss popup.
    protected override void Cancel(InputEvent evt) {
        if (listenToCancel) {
            // An open confirm modal absorbs the cancel, so one press closes the modal and a second
            // closes the menu.
            if (_confirmModal.activeSelf) {
                UIDismiss();
                ActivateModal(false);
            }
            else {
                base.Cancel(evt);
            }
        }
    }
        
    /// Bring up the "Modal panel" offspring of the gui (confirm resetting settings etc.)
    /// Freezes button selection on the menu
    protected void ActivateModal(bool on) {
		ToggleInteraction(!on);

        // SetActive is called only on a change, but selection moves either way: to the menu
        // default when the modal is closed, or to the confirm button after UIWarn when it is open.
        if (_confirmModal.activeSelf != on) {
            _confirmModal.SetActive(on);
        }

        if (!_confirmModal.activeSelf) {
			SelectDefault();
		} else {
			UIWarn();
			Select(_confirmBtn, false);
		}
    }
}
