/*
 * Builds menus under a started game, wires their private fields by reflection, and checks three
 * things: the main menu, the pause menu with its tabbed pages and confirmation modal, and single
 * menu elements that show and change settings. The constructor clears the recorded FMOD one-shots,
 * starts the game and builds the menu scene, so every test begins alike and can compare the sounds
 * it plays. Input comes from Rewired taps and from Click on UI interactables. Preferences and
 * level data are read back through the binder's services.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using Sigtrap.BetterUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menus built under the started context as a scene holds them (inactive while built, then woken);
/// clicks and cancel come as the event system and the player's input send them.
/// </summary>
public class MenuTests : SceneTest {
    GameObject main;

    public MenuTests() {
        // Cleared first, so sound assertions see only this test's one-shots.
        RuntimeManager.oneShots.Clear();
        main = StartGame();
        MenuScene();
    }

    /// <summary>
    /// These properties look the service up on each use instead of keeping it.
    /// </summary>
    IInputReader input { get { return Binder(main).GetInstance<IInputReader>(PlayerID.ONE); } }
    IGamePrefsMgr prefs { get { return Binder(main).GetInstance<IGamePrefsMgr>(); } }
    ILevelMgr levels { get { return Binder(main).GetInstance<ILevelMgr>(); } }

    // --- main menu ---

    [Fact]
    public void MainMenuButtonsSwitchItsStateAndQuitQuits() {
        MainMenu();
        Assert.False(cont.gameObject.activeSelf);

        menu.UI_Campaign();
        Assert.True(campaign.activeSelf);
        // The campaign page lists three ships by label and shows the first ship's description.
        Assert.Equal(new[] { "Scout", "Brute", "Wraith" }, Enumerable.Range(0, 3).Select(i => Text(Ship(i))));
        Assert.Equal("Light and quick.", Text(shipInfo));

        menu.UI_Settings();
        // Settings and log each open on one call and close on the next. Opening settings also
        // hides the campaign page.
        Assert.True(settings.isOpen);
        Assert.False(campaign.activeSelf);
        menu.UI_Settings();
        Assert.False(settings.isOpen);
        menu.UI_Log();
        Assert.True(log.isOpen);
        menu.UI_Log();
        Assert.False(log.isOpen);

        menu.UI_Credits();
        Assert.True(credits.activeSelf);
        // Credits replace notCredits, and a UI cancel tap swaps them back.
        Assert.False(notCredits.activeSelf);
        Tap(INAMES.UI_CANCEL);
        Assert.False(credits.activeSelf);
        Assert.True(notCredits.activeSelf);

        menu.UI_Quit();
        // Quitting sets both the engine's quit request and the app's quitting flag.
        Assert.True(EngineLoop.quitRequested && Binder(main).GetInstance<ISetting<bool>>(GApp.bQUITTING).val);
    }

    [Fact]
    public void NewCampaignWithTheTutorialAsksFirstThenStartsForPlayerOne() {
        MainMenu();
        menu.UI_Campaign();
        Click(Ship(0));
        // With the tutorial on, choosing the first ship opens the tutorial modal instead of
        // starting. It makes the under group non-interactive and plays a click, then a warning.
        Assert.True(tutModal.activeSelf);
        Assert.False(under.interactable);
        Assert.Equal(new[] { "event:/ui/click", "event:/ui/warn" }, RuntimeManager.oneShots.Select(s => s.path));

        menu.UI_DisableTutorial();
        Assert.False(prefs.tutorial);
        // Declining the tutorial turns the preference off, then records Scout for player one as a
        // prefab save at level 0.
        PlayerSpawnData psd = levels.GetPlayerSpawnData(PlayerID.ONE);
        Assert.Equal("Scout", psd.name);
        Assert.Equal(SaveMode.PREFAB, psd.mode);
        Assert.Equal(0, psd.level);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        // The Intro load is already active, and menu navigation events are stopped.
        Assert.False(EventSystem.current.sendNavigationEvents);
        Frames(1);
        // A frame later ui is gone, while the main object keeps its AppView and binder.
        Assert.True(!ui && main.GetComponent<AppView>() && Binder(main) != null);
    }

    [Fact]
    public void LaterShipSkipsTheTutorialAndNoDifficultyButtonsAreMade() {
        MainMenu();
        menu.UI_Campaign();
        // This edition's player select hands GuiMainMenu no difficulty parent, so none are built.
        Assert.Equal(0, diffs.childCount);

        // Selecting the locked third ship shows its unlock hint.
        EventSystem.current.SetSelectedGameObject(Ship(2).gameObject);
        Assert.Equal("Finish the campaign to unlock.", Text(shipInfo));
        // The second ship starts without the tutorial prompt and with the tutorial turned off.
        Click(Ship(1));
        Assert.False(prefs.tutorial);
        Assert.Equal("Brute", levels.GetPlayerSpawnData().name);
    }

    // --- pause menu ---

    GuiMenu pause;
    GameObject modal;
    UIInteractable confirm, noTut;
    LangText message;
    SubmenuBase[] pages;
    MenuTabElement[] tabs;
    MenuStyle style;

    /// <summary>
    /// Mission1's pause menu at its own root, with the event system, woken with the scene; then the
    /// level is made and the player starts.
    /// </summary>
    void PauseMenu() {
        Mission(main, 3);
        GameObject go = new GameObject("Pause");
        // The object is built inactive, so every component's fields are set before any of them
        // wakes.
        go.SetActive(false);
        Add<EventSystem>(go, "Events");
        // The style is built once per test object and reused if PauseMenu runs again.
        style = style ?? Style();
        var game = Add<GamePrefsMenu>(go, "Game");
        var ctrls = Add<ControlMenu>(go, "Controls");
        pages = new SubmenuBase[] { game, ctrls };
        SetAll(game, "_style", style, "_prefsParent", Child(game.gameObject, "Prefs").transform);
        SetAll(ctrls, "_style", style, "_prefsParent", Child(ctrls.gameObject, "Prefs").transform, "_layoutsParent", Child(ctrls.gameObject, "Layouts").transform,
            "_layoutsLabel", Child(ctrls.gameObject, "LayoutsLabel"), "_controllersParent", Child(ctrls.gameObject, "Ctrls").transform, "_applyWarning", Child(ctrls.gameObject, "Warning"));
        modal = Child(go, "Modal", false);
        // ignoreParentGroups keeps the modal usable when the menu's own CanvasGroup is made
        // non-interactive.
        modal.AddComponent<CanvasGroup>().ignoreParentGroups = true;
        confirm = Button(modal, "Confirm", true);
        noTut = Button(modal, "NoTut", true);

        pause = go.AddComponent<GuiMenu>();
        Tabbed(pause);
        SetAll(pause, "_confirmModal", modal, "_confirmBtn", confirm,
            "_confirmNoTutBtn", noTut, "_confirmMsg", message = Add<LangText>(modal, "Message"), "_confirmBtnLabel", confirm.GetComponentInChildren<LangText>(true),
            "_confirmBtnNoTutLabel", noTut.GetComponentInChildren<LangText>(true), "_dismissSound", "event:/ui/dismiss");
        go.SetActive(true);
        Generate(main);
        tabs = go.GetComponentsInChildren<MenuTabElement>();
    }

    /// <summary>
    /// Checks that exactly one page is active and that the tab showing its selected mark has the
    /// same index, then returns that index.
    /// </summary>
    int Shown() {
        Assert.Equal(1, pages.Count(p => p.gameObject.activeSelf));
        int i = pages.ToList().FindIndex(p => p.gameObject.activeSelf);
        Assert.Equal(i, tabs.ToList().FindIndex(t => Get<GameObject>(t, "_selectedMark").activeSelf));
        return i;
    }

    [Fact]
    public void MenuPressInTheLevelPausesWithThePlayersMenuWhosePagesSwitchTabs() {
        PauseMenu();
        Tap(INAMES.MENU);
        Assert.True(pause.isOpen);
        // Opening the menu stops time completely.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Shown());

        // The UI buttons count once the menu has been open a moment.
        Frames(15);
        // With two pages, next goes from 0 to 1. Two previous taps go 1 to 0 and then wrap to 1
        // again.
        Tap(INAMES.UI_NEXTPAGE);
        Assert.Equal(1, Shown());
        Tap(INAMES.UI_PREVPAGE);
        Tap(INAMES.UI_PREVPAGE);
        Assert.Equal(1, Shown());
        Click(tabs[0].defaultUii);
        Assert.Equal(0, Shown());

        pause.UI_Resume();
        Assert.Equal(1f, Time.timeScale);
        // After resuming, a menu tap opens the menu and the next closes it, leaving time at 1.
        Tap(INAMES.MENU);
        Tap(INAMES.MENU);
        Assert.False(pause.isOpen);
        Assert.Equal(1f, Time.timeScale);

        Tap(INAMES.MENU);
        pause.UI_Quit();
        Assert.StartsWith("Quit the game?", Text(message));
        // Quit asks first, and only confirming it requests the quit.
        Click(confirm);
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void QuitToMenuConfirmsThenANewCampaignStartsFromTheMenuAndRestartsWithoutTheTutorial() {
        PauseMenu();
        Tap(INAMES.MENU);
        pause.UI_QuitToMenu();
        Assert.Equal("Quit to menu", Text(confirm));
        // The run's difficulty, as the static field holds it, goes with the run.
        typeof(CampaignMgr).GetField("_difficulty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 2);
        Click(confirm);
        // Confirming drops player one's spawn data, brings difficulty back to 1 from the static 2,
        // and loads build index 0.
        Assert.Null(levels.GetPlayerSpawnData());
        Assert.Equal(1, levels.difficulty);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Frames(1);

        // The start scene comes back with a copy of the kept context's object.
        StartGame();
        PauseMenu();
        Tap(INAMES.MENU);
        // The game page's tutorial button toggles the preference before restarting, and restarting
        // then shows the no-tutorial choice.
        Click(Get<MenuButtonElement>(pages[0], "_tutorial").defaultUii);
        pause.UI_Restart();
        Assert.True(noTut.gameObject.activeSelf);
        // The no-tutorial choice turns the tutorial off, reloads Mission1 and sets time scale back
        // to 1.
        Click(noTut);
        Assert.False(prefs.tutorial);
        Assert.Equal("Mission1", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CancelWithTheConfirmationUpClosesOnlyItThenTheMenu() {
        PauseMenu();
        Tap(INAMES.MENU);
        pause.UI_QuitToMenu();
        // Raising the modal makes the pause menu's group non-interactive.
        Assert.False(pause.GetComponent<CanvasGroup>().interactable);

        // Waits until the open menu accepts UI buttons before cancelling.
        Frames(15);
        Tap(INAMES.UI_CANCEL);
        // The first cancel closes only the modal, restores interaction with the menu and plays the
        // sound set as _dismissSound.
        Assert.False(modal.activeSelf);
        Assert.True(pause.isOpen);
        Assert.True(pause.GetComponent<CanvasGroup>().interactable);
        Assert.Equal("event:/ui/dismiss", RuntimeManager.oneShots.Last().path);

        Tap(INAMES.UI_CANCEL);
        // The second cancel closes the menu itself and brings time back to 1.
        Assert.False(pause.isOpen);
        Assert.False(pause.GetComponent<CanvasGroup>().interactable);
        Assert.Equal(1f, Time.timeScale);
    }

    // --- elements ---

    [Fact]
    public void ButtonElementRunsItsActionAndShowsTheSettingsValue() {
        var e = Add<MenuButtonElement>(ui, "Tutorial");
        LangText label = Add<LangText>(e.gameObject, "Label");
        LangText value = Add<LangText>(Button(e.gameObject, "Btn").gameObject, "Value");
        Set(value, "_obj", LangObjs.MENU_MISC);
        Wake();

        // AddCallback ties the value text to the tutorial setting, so it reads On while the
        // setting is true and Off once the click turns it false.
        e.AddCallback(Binder(main).GetInstance<ISetting<bool>>(SGame.bTUTORIAL), PlayerID.ONE);
        e.onClick.AddListener(() => prefs.tutorial = !prefs.tutorial);
        e.SetLabel(LangObjs.MENU_MAIN, "restart_game_no_tut");
        Assert.Equal("On", Text(value));
        Assert.Equal("Restart without tutorial", Text(label));

        Click(e.defaultUii);
        Assert.False(prefs.tutorial);
        Assert.Equal("Off", Text(value));
    }

    [Fact]
    public void BidirectionalElementStepsBothWays() {
        var e = Add<MenuBidirectionalElement>(ui, "Sensitivity");
        SetAll(e, "_prevBtn", Button(e.gameObject, "Prev"), "_nextBtn", Button(e.gameObject, "Next"), "_value", Add<LangText>(e.gameObject, "Value"));
        Wake();
        var sens = Binder(main).GetInstance<ISettingWriter<Dictionary<PlayerID, float>>>(SInput.fMOUSE_SENSITIVITY);
        // The setting's value is written back to itself after the entry changes, so the change
        // goes through the setting's write path.
        e.onNext.AddListener(() => { sens.val[PlayerID.ONE] += 0.5f; sens.val = sens.val; });
        e.onPrev.AddListener(() => { sens.val[PlayerID.ONE] -= 0.5f; sens.val = sens.val; });
        e.AddCallback(Binder(main).GetInstance<ISetting<Dictionary<PlayerID, float>>>(SInput.fMOUSE_SENSITIVITY), PlayerID.ONE);

        Click(Get<UIInteractable>(e, "_nextBtn"));
        Click(Get<UIInteractable>(e, "_nextBtn"));
        // Two next clicks of 0.5 show 2, so the start was 1. Clicking the element's default
        // interactable steps back to 1.5, acting as previous.
        Assert.Equal("2", Text(e));
        Click(e.defaultUii);
        Assert.Equal("1.5", Text(e));
    }

    [Fact]
    public void ApplyElementAppliesOnlyOnConfirm() {
        var e = Add<MenuButtonApplyElement>(ui, "Tutorial");
        UIInteractable apply = Button(e.gameObject, "Apply", true);
        SetAll(e, "_valBtn", Button(e.gameObject, "Value", true), "_applyBtn", apply);
        Set(e, "_value", e.defaultUii.GetComponentInChildren<LangText>(true));
        Wake();
        bool pending = false;
        e.AddCallback(Binder(main).GetInstance<ISetting<bool>>(SGame.bTUTORIAL), PlayerID.ONE);
        e.onClick.AddListener(() => { pending = !prefs.tutorial; e.ToggleApply(true); });
        e.onApply.AddListener(() => prefs.tutorial = pending);
        Assert.Equal("Apply", Text(apply));

        // Apply is not yet interactable, so this first click changes nothing and the tutorial
        // stays true. Clicking the value only stages the opposite value; the preference changes on
        // the second apply click, which disables apply again.
        Click(apply);
        Click(e.defaultUii);
        Assert.True(prefs.tutorial);
        Click(apply);
        Assert.False(prefs.tutorial);
        Assert.False(apply.interactable);
    }
}
