using System.Collections.Generic;
using System.IO;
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
    class Page : SubmenuBase { protected override string kObj { get { return "page"; } } }

    GameObject main;

    public MenuTests() {
        RuntimeManager.oneShots.Clear();
        main = StartGame();
        MenuScene();
    }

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
        Assert.Equal(new[] { "Scout", "Brute", "Wraith" }, Enumerable.Range(0, 3).Select(i => Text(Ship(i))));
        Assert.Equal("Light and quick.", Text(shipInfo));

        menu.UI_Settings();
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
        Assert.False(notCredits.activeSelf);
        input.onUICancel.Dispatch(new InputEvent());
        Assert.False(credits.activeSelf);
        Assert.True(notCredits.activeSelf);

        menu.UI_Quit();
        Assert.True(EngineLoop.quitRequested && Binder(main).GetInstance<ISetting<bool>>(GApp.bQUITTING).val);
    }

    [Fact]
    public void NewCampaignWithTheTutorialAsksFirstThenStartsForPlayerOne() {
        MainMenu();
        menu.UI_Campaign();
        Click(Ship(0));
        Assert.True(tutModal.activeSelf);
        Assert.False(under.interactable);
        Assert.Equal(new[] { "event:/ui/click", "event:/ui/warn" }, RuntimeManager.oneShots.Select(s => s.path));

        menu.UI_DisableTutorial();
        Assert.False(prefs.tutorial);
        PlayerSpawnData psd = levels.GetPlayerSpawnData(PlayerID.ONE);
        Assert.Equal(SaveMode.PREFAB, psd.mode);
        Assert.Equal(0, psd.level);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.False(EventSystem.current.sendNavigationEvents);
        Frames(1);
        Assert.True(!ui && main.GetComponent<AppView>() && Binder(main) != null);
    }

    [Fact]
    public void LaterShipSkipsTheTutorialAndNoDifficultyButtonsAreMade() {
        MainMenu();
        menu.UI_Campaign();
        // This edition's player select hands GuiMainMenu no difficulty parent, so none are built.
        Assert.Equal(0, diffs.childCount);

        EventSystem.current.SetSelectedGameObject(Ship(2).gameObject);
        Assert.Equal("Finish the campaign to unlock.", Text(shipInfo));
        Click(Ship(1));
        Assert.False(prefs.tutorial);
        Assert.Equal("Brute", levels.GetPlayerSpawnData().name);
    }

    [Fact]
    public void ContinueShowsWithASaveAndLoadsTheSavedLevel() {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "save"));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "save", "player.json"), "{\"level\": 2}");
        MainMenu();
        Assert.True(cont.gameObject.activeSelf);

        menu.UI_Continue();
        Assert.Equal(SaveMode.SAVE, levels.GetPlayerSpawnData().mode);
        Assert.Equal("Mission2", SceneManager.GetActiveScene().name);
        Level(2);
        Generate(main);
        Assert.Single(main.GetComponentsInChildren<Player_Mediator>());
    }

    // --- pause menu ---

    GuiMenu pause;
    GameObject modal;
    UIInteractable confirm, noTut;
    LangText message;
    Page[] pages;
    MenuTabElement[] tabs;

    void PauseMenu() {
        GameObject go = Child(ui, "Pause");
        GameObject tabsParent = Child(go, "Tabs");
        pages = new[] { Add<Page>(go, "P1"), Add<Page>(go, "P2"), Add<Page>(go, "P3") };
        modal = Child(go, "Modal", false);
        modal.AddComponent<CanvasGroup>().ignoreParentGroups = true;
        confirm = Button(modal, "Confirm", true);
        noTut = Button(modal, "NoTut", true);
        MenuTabElement tab = Prefab<MenuTabElement>("UI/Tab");
        Set(tab, "_selectedMark", Child(tab.gameObject, "Mark", false));

        pause = go.AddComponent<GuiMenu>();
        SetAll(pause, "_tabPrefab", tab, "_tabsParent", tabsParent.transform, "_confirmModal", modal, "_confirmBtn", confirm,
            "_confirmNoTutBtn", noTut, "_confirmMsg", message = Add<LangText>(modal, "Message"), "_confirmBtnLabel", confirm.GetComponentInChildren<LangText>(true),
            "_confirmBtnNoTutLabel", noTut.GetComponentInChildren<LangText>(true), "_dismissSound", "event:/ui/dismiss");
        Wake();
        pause.SetupPlayerID(PlayerID.ONE);
        tabs = tabsParent.GetComponentsInChildren<MenuTabElement>();
    }

    int Shown() {
        Assert.Equal(1, pages.Count(p => p.gameObject.activeSelf));
        int i = pages.ToList().FindIndex(p => p.gameObject.activeSelf);
        Assert.Equal(i, tabs.ToList().FindIndex(t => Get<GameObject>(t, "_selectedMark").activeSelf));
        return i;
    }

    [Fact]
    public void PauseMenuPausesWhileOpenAndPagesSwitchTabs() {
        PauseMenu();
        pause.Open();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Shown());

        input.onUINextPage.Dispatch(new InputEvent());
        Assert.Equal(1, Shown());
        input.onUIPrevPage.Dispatch(new InputEvent());
        input.onUIPrevPage.Dispatch(new InputEvent());
        Assert.Equal(2, Shown());
        Click(tabs[0].defaultUii);
        Assert.Equal(0, Shown());

        pause.UI_Resume();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QuitRestartAndQuitToMenuConfirmThenRunTheirCommands() {
        PauseMenu();
        pause.Open();
        pause.UI_Quit();
        Assert.StartsWith("Quit the game?", Text(message));
        Click(confirm);
        Assert.True(EngineLoop.quitRequested);

        pause.UI_Restart();
        Assert.True(noTut.gameObject.activeSelf);
        Click(noTut);
        Assert.False(prefs.tutorial);
        Assert.Equal("Mission1", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);

        levels.SetPlayerSpawnData(new Dictionary<PlayerID, PlayerSpawnData> { { PlayerID.ONE, new PlayerSpawnData() } });
        pause.UI_QuitToMenu();
        Assert.Equal("Quit to menu", Text(confirm));
        Click(confirm);
        Assert.Null(levels.GetPlayerSpawnData());
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CancelWithTheConfirmationUpClosesOnlyIt() {
        PauseMenu();
        pause.Open();
        pause.UI_QuitToMenu();
        Assert.False(pause.GetComponent<CanvasGroup>().interactable);

        input.onUICancel.Dispatch(new InputEvent());
        Assert.False(modal.activeSelf);
        Assert.True(pause.isOpen);
        Assert.True(pause.GetComponent<CanvasGroup>().interactable);
        Assert.Equal("event:/ui/dismiss", RuntimeManager.oneShots.Last().path);

        input.onUICancel.Dispatch(new InputEvent());
        Assert.False(pause.isOpen);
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
        e.onNext.AddListener(() => { sens.val[PlayerID.ONE] += 0.5f; sens.val = sens.val; });
        e.onPrev.AddListener(() => { sens.val[PlayerID.ONE] -= 0.5f; sens.val = sens.val; });
        e.AddCallback(Binder(main).GetInstance<ISetting<Dictionary<PlayerID, float>>>(SInput.fMOUSE_SENSITIVITY), PlayerID.ONE);

        Click(Get<UIInteractable>(e, "_nextBtn"));
        Click(Get<UIInteractable>(e, "_nextBtn"));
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

        Click(apply);
        Click(e.defaultUii);
        Assert.True(prefs.tutorial);
        Click(apply);
        Assert.False(prefs.tutorial);
        Assert.False(apply.interactable);
    }
}
