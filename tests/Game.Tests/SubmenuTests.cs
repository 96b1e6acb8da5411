/*
 * Tests that the settings, controls and logs pages work once they are built inside the main menu's
 * settings menu. Each test starts the game in the constructor. Page then loads the menu scene,
 * adds the page component on a "Page" child with the shared style, lets the caller wire its
 * fields, and opens settings unless told not to. Assertions read a row's shown text through Value
 * or Shown, the bound settings through Setting on the started game's binder, and the JSON written
 * under the persistent data path through Saved. The third test resets the engine loop and starts
 * again to check what loads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired;
using Sigtrap.BetterUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings, controls and logs pages, each built in the main menu's settings menu under the
/// started context as a scene holds them, from row prefabs; the main menu hands on the player.
/// </summary>
public class SubmenuTests : SceneTest {
    /// <summary>
    /// Root of the started game; Binder(main) resolves every setting and manager from it, so it
    /// must be replaced after a restart.
    /// </summary>
    GameObject main;
    MenuStyle style;

    /// <summary>
    /// xUnit builds a new instance for each fact, so every test gets a freshly started game and its
    /// own style.
    /// </summary>
    public SubmenuTests() {
        main = StartGame();
        style = Style();
    }

    /// <summary>
    /// A row shows its current value in the first Text under its default interactable; inactive
    /// children are searched too.
    /// </summary>
    static string Value(MenuGuiElement e) { return e.defaultUii.GetComponentInChildren<Text>(true).text; }

    /// <summary>
    /// Reads folder/file.json under the persistent data path, so an assertion on its content also
    /// proves the file was written.
    /// </summary>
    static string Saved(string folder, string file) {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, folder, file + ".json"));
    }

    /// <summary>
    /// The name is either a PlayerID or a key constant such as SInput.bAUTOLEVEL, depending on how
    /// the setting is bound.
    /// </summary>
    T Setting<T>(object name) { return Binder(main).GetInstance<ISetting<T>>(name).val; }

    /// <summary>The page in the main menu's settings menu, built by build before it wakes, then opened.</summary>
    T Page<T>(Action<T> build, bool open = true) where T : SubmenuBase {
        T page = null;
        MenuScene();
        // The style and the caller's wiring are applied inside the MainMenu callback, so they are
        // in place before the page wakes.
        MainMenu(s => { page = Child(s, "Page").AddComponent<T>(); Set(page, "_style", style); build(page); });
        // One frame lets the opened settings menu take effect before the test reads its rows.
        if (open) { menu.UI_Settings(); Frames(1); }
        return page;
    }

    [Fact]
    public void GameSettingsStepTheirPrefsShowThemAndSaveThemWithVrRowsFollowingTheSwitch() {
        // The page is left closed so the selection can be checked before settings opens.
        var page = Page<GamePrefsMenu>(p => Set(p, "_prefsParent", Child(p.gameObject, "Prefs").transform), false);
        // The closed settings menu leaves the start's selection on New game.
        Assert.Same(startCmp.gameObject, EventSystem.current.currentSelectedGameObject);
        menu.UI_Settings();
        MenuButtonElement Row(string field) => Get<MenuButtonElement>(page, field);
        Assert.Equal("Both sides", Value(Row("_hudLayout")));
        // The TrackIR and VR tips rows stay hidden until a device reports in.
        Assert.False(Row("_trackIr").gameObject.activeSelf);
        Assert.False(Row("_vrTips").gameObject.activeSelf);

        // Each click steps a pref to its next value, for example "Both sides" to "Left".
        Click(Row("_hudLayout").defaultUii);
        Click(Row("_screenShake").defaultUii);
        Click(Row("_tutorial").defaultUii);
        Assert.Equal(new[] { "Left", "Reduced", "Off" }, new[] { "_hudLayout", "_screenShake", "_tutorial" }.Select(f => Value(Row(f))));
        // The HUD layout is stored per player, so it is read under PlayerID.ONE.
        Assert.Equal(HudWeaponsLayout.LEFT, Setting<HudWeaponsLayout>(PlayerID.ONE));

        // Turning VR on and reporting TrackIR as CONNECTED (previously NONE) shows the VR header
        // and the TrackIR row.
        Binder(main).GetInstance<IVRManager>().onVrActivate.Dispatch(true);
        Binder(main).GetInstance<ITrackIrMgr>().onChangeStatus.Dispatch(TrackIrStatus.CONNECTED, TrackIrStatus.NONE);
        Assert.True(Get<MenuLabelElement>(page, "_vrHeader").gameObject.activeSelf);
        Click(Row("_vrReticleMode").defaultUii);
        Click(Row("_vrTunnellingMode").defaultUii);
        Click(Row("_trackIr").defaultUii);
        Assert.Equal(new[] { "Small", "While turning", "On" }, new[] { "_vrReticleMode", "_vrTunnellingMode", "_trackIr" }.Select(f => Value(Row(f))));
        Assert.True(Setting<bool>(SInput.bTRACKIR_ENABLED));

        // Game prefs go to settings/game.json, while the per-player HUD layout goes to
        // controls/bindings under a player prefix.
        string game = Saved("settings", "game");
        foreach (string s in new[] { "\"shake\": \"REDUCED\"", "\"tutorial\": false", "\"reticleMode\": \"SMALL\"", "\"tunnellingMode\": \"TURNING\"", "\"useTrackIr\": true" })
            Assert.Contains(s, game);
        Assert.Contains("\"ONE.hudWeaponsLayout\": \"LEFT\"", Saved("controls", "bindings"));

        // Turning VR off hides its rows again.
        Binder(main).GetInstance<IVRManager>().onVrActivate.Dispatch(false);
        Assert.False(Row("_vrReticleMode").gameObject.activeSelf);
    }

    [Fact]
    public void ControlsChangeAndSaveThePlayersSettingsLayoutsApplyOnConfirmAndRebindingBlocksTheMenu() {
        // A virtual joystick gives the controllers list a second entry after the mouse.
        VirtualDevice.Connect(new Controller("Pad Pro", ControllerType.Joystick));
        Transform prefs = null, ctrls = null;
        UIInteractable rebindBtn = null;
        GameObject pad = null;
        var page = Page<ControlMenu>(p => {
            SetAll(p, "_prefsParent", prefs = Child(p.gameObject, "Prefs").transform, "_layoutsParent", Child(p.gameObject, "Layouts").transform,
                "_layoutsLabel", Child(p.gameObject, "LayoutsLabel"), "_controllersParent", ctrls = Child(p.gameObject, "Ctrls").transform,
                "_rebindingBtn", (rebindBtn = Button(p.gameObject, "Rebind")).gameObject, "_applyWarning", Child(p.gameObject, "Warning"));
            rebindBtn.onBtnClick.AddListener(p.UI_LaunchRebindingMenu);
            // The layout preview targets the "pad" controller name; its ButtonA and LeftStick
            // labels are read after stepping layouts.
            pad = Set(Add<CtrlLayoutGUI>(p.gameObject, "Pad"), "_ctrlNames", new[] { "pad" }).gameObject;
            Add<LangText>(pad, "ButtonA");
            Add<LangText>(pad, "LeftStick");
            // The rebinding menu starts inactive and is opened by the rebind button.
            Child(p.gameObject, "Rebinding", false).AddComponent<SL0.RebindingMenu>();
        });
        var autolevel = Get<MenuButtonElement>(page, "_autolevel");
        Click(autolevel.defaultUii);
        Click(Get<MenuButtonElement>(page, "_mouseInvertedY").defaultUii);
        Assert.Equal(new[] { "On", "Inverted" }, new[] { Value(autolevel), Value(Get<MenuButtonElement>(page, "_mouseInvertedY")) });
        // The first slider under the prefs is mouse sensitivity.
        prefs.GetComponentsInChildren<Slider>()[0].value = 1.5f;
        Assert.True(Setting<Dictionary<PlayerID, bool>>(SInput.bAUTOLEVEL)[PlayerID.ONE]);
        Assert.True(Setting<Dictionary<PlayerID, bool>>(SInput.bMOUSE_INVERT_Y)[PlayerID.ONE]);
        Assert.Equal(1.5f, Setting<Dictionary<PlayerID, float>>(SInput.fMOUSE_SENSITIVITY)[PlayerID.ONE]);

        // Keyboard has no button; the pad's shows its layouts.
        Assert.Equal(new[] { "Mouse", "Pad Pro" }, ctrls.GetComponentsInChildren<MenuButtonElement>().Select(Value));
        var layout = Get<MenuBidirectionalApplyElement>(page, "_ctrlLayout");
        // The layout row stays hidden until a controller is picked.
        Assert.False(layout.gameObject.activeSelf);
        // Child 1 is the "Pad Pro" button; child 0 is the mouse.
        Click(ctrls.GetChild(1).GetComponent<MenuButtonElement>().defaultUii);
        Assert.True(layout.gameObject.activeSelf);
        Assert.Equal("Default", Shown(layout, "_value"));
        // Stepping only previews: the pad labels change, but the stored layout stays null until
        // apply.
        Click(Get<UIInteractable>(layout, "_nextBtn"));
        Assert.Equal(new[] { "Southpaw", "Boost", "Pitch" }, new[] { Shown(layout, "_value"), Shown(pad, "ButtonA"), Shown(pad, "LeftStick") });
        Assert.Null(Setting<Dictionary<PlayerID, string>>(SInput.sCTRL_LAYOUT)[PlayerID.ONE]);
        Click(Get<UIInteractable>(layout, "_applyBtn"));
        Assert.Equal("SOUTHPAW", Setting<Dictionary<PlayerID, string>>(SInput.sCTRL_LAYOUT)[PlayerID.ONE]);
        // After applying there is no pending change, so apply turns non-interactable.
        Assert.False(Get<UIInteractable>(layout, "_applyBtn").interactable);
        string saved = Saved("controls", "bindings");
        foreach (string s in new[] { "\"ONE.autolevel\": \"True\"", "\"ONE.mouseInverted\": \"True\"", "\"ONE.mouseSensitivity\": \"1.5\"", "\"ONE.ctrlLayoutName\": \"SOUTHPAW\"" })
            Assert.Contains(s, saved);

        // Passing true is needed because the rebinding menu is inactive.
        var rebinding = page.GetComponentsInChildren<SL0.RebindingMenu>(true)[0];
        Click(rebindBtn);
        Assert.True(rebinding.gameObject.activeSelf);
        // While rebinding is open, clicks on the settings rows are ignored and autolevel stays on.
        Click(autolevel.defaultUii);
        Assert.True(Setting<Dictionary<PlayerID, bool>>(SInput.bAUTOLEVEL)[PlayerID.ONE]);
        Frames(15);
        // Cancel closes rebinding, keeps settings open and puts the selection back on the rebind
        // button.
        Tap(INAMES.UI_CANCEL);
        Assert.False(rebinding.gameObject.activeSelf);
        Assert.True(page.parent.isOpen);
        Click(autolevel.defaultUii);
        Assert.False(Setting<Dictionary<PlayerID, bool>>(SInput.bAUTOLEVEL)[PlayerID.ONE]);
        Assert.Same(rebindBtn.gameObject, EventSystem.current.currentSelectedGameObject);

        // The menu goes with its scene as a campaign starts; a layout stored later reaches it no more.
        Text value = Get<LangText>(layout, "_value").GetComponent<Text>();
        string shown = value.text;
        menu.UI_Campaign();
        Click(Ship(1));
        Frames(1);
        // Once the menu scene is gone, a later layout change leaves the captured text untouched.
        Binder(main).GetInstance<IPlayerCtrlMgr>(PlayerID.ONE).ctrlLayoutName = "LEGACY";
        Assert.Equal(shown, value.text);
    }

    [Fact]
    public void ControlPrefsComeBackOnTheNextStartPerPlayerAndApplyingALayoutDropsACustomMap() {
        var one = Binder(main).GetInstance<IPlayerCtrlMgr>(PlayerID.ONE);
        // These prefs and a custom joystick map are saved for player one only.
        one.mouseSensitivity = 0.25f;
        one.snapRoll = true;
        one.hudWeaponsLayout = HudWeaponsLayout.RIGHT;
        var data = Binder(main).GetInstance<IRebindingDataService>();
        data.SetData("ONE.joystickMap", "<map/>");
        data.Save();

        // After the reset, the new start loads the prefs from disk; player two keeps the defaults
        // 1 and SPLIT.
        EngineLoop.Reset();
        main = StartGame();
        Assert.Equal(0.25f, Setting<Dictionary<PlayerID, float>>(SInput.fMOUSE_SENSITIVITY)[PlayerID.ONE]);
        Assert.Equal(1f, Setting<Dictionary<PlayerID, float>>(SInput.fMOUSE_SENSITIVITY)[PlayerID.TWO]);
        Assert.True(Setting<Dictionary<PlayerID, bool>>(SInput.bSNAP_ROLL)[PlayerID.ONE]);
        Assert.Equal(HudWeaponsLayout.RIGHT, Setting<HudWeaponsLayout>(PlayerID.ONE));
        Assert.Equal(HudWeaponsLayout.SPLIT, Setting<HudWeaponsLayout>(PlayerID.TWO));
        // The manager must be resolved again from the newly started game.
        one = Binder(main).GetInstance<IPlayerCtrlMgr>(PlayerID.ONE);
        Assert.Equal("DEFAULT", one.ctrlLayoutName);
        // The layout name stays DEFAULT, while the stored map marks the controls as custom.
        Assert.True(one.customCtrlMap);

        // Applying a named layout clears the custom flag and removes the map from the saved
        // bindings.
        one.ctrlLayoutName = "LEGACY";
        Assert.False(one.customCtrlMap);
        Assert.DoesNotContain("<map/>", Saved("controls", "bindings"));
    }

    static string Shown(MenuGuiElement row, string field) { return Get<LangText>(row, field).GetComponent<Text>().text; }
    /// <summary>
    /// Finds a label by its GameObject name among all Texts, including inactive ones; First throws
    /// if there is no match.
    /// </summary>
    static string Shown(GameObject gui, string label) { return gui.GetComponentsInChildren<Text>(true).First(t => t.name == label).text; }

    [Fact]
    public void LogsMenuListsTheLogsAndOpensOnlyUnlockedOnesInTheViewer() {
        Transform btns = null;
        Text shown = null;
        Scrollbar bar = null;
        Page<LogsMenu>(p => {
            btns = Child(p.gameObject, "Buttons").transform;
            // The scroll manager on the buttons parent drives the scrollbar as the selection
            // moves.
            Set(btns.gameObject.AddComponent<ScrollBarMgr>(), "_scrollbar", bar = Add<Scrollbar>(p.gameObject, "Scrollbar"));
            var viewer = Add<TextLogViewer>(p.gameObject, "Viewer");
            Set(viewer, "_text", shown = Add<Text>(viewer.gameObject, "Text"));
            SetAll(p, "_btnsParent", btns, "_logViewer", viewer);
        });
        MenuButtonElement[] logs = btns.GetComponentsInChildren<MenuButtonElement>();
        Assert.Equal(new[] { "Log 1", "Log 2", "Log 3" }, logs.Select(Value));
        // Only the first log is unlocked from the start.
        Assert.Equal(new[] { true, false, false }, logs.Select(l => l.defaultUii.interactable));

        // A locked log does not open, so the viewer text stays empty.
        Click(logs[1].defaultUii);
        Assert.Equal("", shown.text);
        Click(logs[0].defaultUii);
        Assert.StartsWith("Day one.", shown.text);

        // Selecting the last log moves the bar to 0; selecting the first moves it back to 1.
        EventSystem.current.SetSelectedGameObject(logs[2].defaultSelection);
        Assert.Equal(0f, bar.value);
        EventSystem.current.SetSelectedGameObject(logs[0].defaultSelection);
        Assert.Equal(1f, bar.value);
    }
}
