/*
 * Drives player one's input reader through Rewired's virtual device on device 0 and checks the
 * signals it sends: game buttons and axes, UI buttons and axes, look shaping by the invert,
 * sensitivity and smoothing settings, pause settings, the tap and hold split, and the intro
 * sequence that steps on the use button. Each test starts the game with Begin, subscribes lists or
 * counters to the signals, sets buttons and axes, runs frames and compares what was recorded.
 * Settings are changed through the binder's setting objects, and each assertion after a change
 * runs only once at least one more frame has passed.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class InputTests : SceneTest {
    /// <summary>Starts with the input view in the scene, past PlayerInput's first 0.3 s.</summary>
    static GameObject Begin(bool tutorial = true) {
        var main = StartGame();
        // The tutorial flag is written before the frames run. Intro tests keep it true, and the
        // input tests pass false.
        Binder(main).GetInstance<ISettingWriter<bool>>(SGame.bTUTORIAL).val = tutorial;
        Frames(15);
        return main;
    }

    /// <summary>
    /// The cast to PlayerInput exposes the signal fields. It throws InvalidCastException if a
    /// different reader type is bound for player one.
    /// </summary>
    static PlayerInput P1(GameObject main) { return (PlayerInput)Binder(main).GetInstance<IInputReader>(PlayerID.ONE); }
    static T Setting<T>(GameObject main, SInput key) { return Binder(main).GetInstance<ISetting<T>>(key).val; }

    /// <summary>
    /// Only the state of each event is kept, in arrival order, so assertions compare whole STARTED,
    /// ON and ENDED sequences.
    /// </summary>
    static List<InputState> Listen(InputSignal s) {
        var l = new List<InputState>();
        s.AddListener(e => l.Add(e.state));
        return l;
    }

    static int[] Count(UnityEvent e) {
        // A one-element array lets the listener lambda and the caller share one counter, which the
        // caller reads as n[0] after frames have run.
        var n = new int[1];
        e.AddListener(() => n[0]++);
        return n;
    }

    static void Press(string action, bool held) { VirtualDevice.SetButton(0, action, held); }
    static void Axis(string action, float v) { VirtualDevice.SetAxis(0, action, v); }
    /// <summary>
    /// The extra frame after release lets the release be read before the next step. Hold(x, 2) acts
    /// as a tap here and Hold(x, 20) as a long hold.
    /// </summary>
    static void Hold(string action, int frames) { Press(action, true); Frames(frames); Press(action, false); Frames(1); }

    [Fact]
    public void GameModeTurnsButtonsAndAxesIntoSignals() {
        var main = Begin(false);
        var p1 = P1(main);
        var fire = Listen(p1.onFire1);
        var thrust = new List<InputThrust>();
        var rotate = new List<InputRotate>();
        p1.onThrust.AddListener(thrust.Add);
        p1.onRotate.AddListener(rotate.Add);

        Press(INAMES.FIRE_1, true);
        Axis(INAMES.MOVE_Z, 0.5f);
        // Axis values beyond the unit range are expected to be clamped, so -2 on MOVE_X arrives as
        // a thrust x of -1.
        Axis(INAMES.MOVE_X, -2f);
        Axis(INAMES.PITCH, 0.5f);
        Frames(1);
        Assert.Equal(new[] { InputState.STARTED }, fire);
        Assert.Equal((-1f, 0f, 0.5f), (thrust.Last().x, thrust.Last().y, thrust.Last().z));
        // With these settings pitch comes out negated, so 0.5 in becomes -0.5.
        Assert.Equal(-0.5f, rotate.Last().pitch);

        Press(INAMES.SWAP_VERT, true);
        Frames(1);
        // Holding SWAP_VERT moves the MOVE_Z value from z to y, giving y 0.5 and z 0.
        Assert.Equal((0.5f, 0f), (thrust.Last().y, thrust.Last().z));

        Press(INAMES.FIRE_1, false);
        Axis(INAMES.MOVE_Z, 0f);
        Axis(INAMES.MOVE_X, 0f);
        Axis(INAMES.PITCH, 0f);
        Frames(1);
        // Thrust is sent once at zero when the axes drop. The count taken after that frame must
        // not grow while they stay at zero.
        int n = thrust.Count;
        Frames(1);
        // Fire was still held on the SWAP_VERT frame, which gives the single ON between STARTED
        // and ENDED.
        Assert.Equal(new[] { InputState.STARTED, InputState.ON, InputState.ENDED }, fire);
        Assert.Equal((0f, 0f, 0f), (thrust.Last().x, thrust.Last().y, thrust.Last().z));
        Assert.Equal(n, thrust.Count);
    }

    [Fact]
    public void UiModeSendsMenuButtonsAndAxes() {
        var p1 = P1(Begin(false));
        var menu = Listen(p1.onMenu);
        var confirm = Listen(p1.onUIConfirm);
        var x = new List<(float, InputState)>();
        p1.onUIX.AddListener((v, e) => x.Add((v, e.state)));

        Press(INAMES.MENU, true);
        Press(INAMES.UI_CONFIRM, true);
        Axis(INAMES.UI_X, 1f);
        Frames(2);
        Press(INAMES.MENU, false);
        Press(INAMES.UI_CONFIRM, false);
        Axis(INAMES.UI_X, 0f);
        Frames(2);
        // Over two held frames and the release, MENU and UI_CONFIRM report only STARTED. The UI X
        // axis reports STARTED and ON with 1, then an ENDED that carries 0.
        Assert.Equal(new[] { InputState.STARTED }, menu);
        Assert.Equal(new[] { InputState.STARTED }, confirm);
        Assert.Equal(new[] { (1f, InputState.STARTED), (1f, InputState.ON), (0f, InputState.ENDED) }, x);
    }

    [Fact]
    public void InvertSensitivityAndSmoothingShapeTheTurn() {
        var main = Begin(false);
        var rotate = new List<InputRotate>();
        P1(main).onRotate.AddListener(rotate.Add);

        Axis(INAMES.PITCH, 0.5f);
        Axis(INAMES.PITCH_M, 2f);
        Axis(INAMES.YAW_M, 2f);
        // Ten frames let smoothing settle. Both pitch sources come out negated: controller 0.5
        // gives -0.5 and mouse 2 gives -0.25, so pitch is -0.75. Yaw takes the same mouse scale
        // without negation, so 2 gives 0.25.
        Frames(10);
        Assert.Equal(-0.75f, rotate.Last().pitch, 3);
        Assert.Equal(0.25f, rotate.Last().yaw, 3);
        // Inverting the controller flips only its own share, giving 0.5 - 0.25 = 0.25.
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bCTRL_INVERT_Y)[PlayerID.ONE] = true;
        Frames(1);
        Assert.Equal(0.25f, rotate.Last().pitch, 3);
        // Inverting the mouse as well flips the other share, giving 0.5 + 0.25 = 0.75.
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bMOUSE_INVERT_Y)[PlayerID.ONE] = true;
        Frames(1);
        Assert.Equal(0.75f, rotate.Last().pitch, 3);

        Axis(INAMES.PITCH, 0f);
        Axis(INAMES.PITCH_M, 0f);
        Axis(INAMES.YAW_M, 0f);
        // Ten frames at zero let the old value decay. With sensitivity 2 the settled yaw from
        // mouse 2 doubles, from 0.25 to 0.5.
        Setting<Dictionary<PlayerID, float>>(main, SInput.fMOUSE_SENSITIVITY)[PlayerID.ONE] = 2f;
        Frames(10);
        Axis(INAMES.YAW_M, 2f);
        Frames(1);
        // One frame after the jump, the smoothed yaw has moved only part of the way towards 0.5.
        Assert.InRange(rotate.Last().yaw, 0.05f, 0.45f);
        Frames(10);
        Assert.Equal(0.5f, rotate.Last().yaw, 3);
        // Turning smoothing off keeps the settled value where it is.
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bSMOOTH_MOUSE)[PlayerID.ONE] = false;
        Frames(1);
        Assert.Equal(0.5f, rotate.Last().yaw, 3);
    }

    [Fact]
    public void PauseSettingsDropGameOrAllInput() {
        var main = Begin(false);
        var p1 = P1(main);
        var boost = Listen(p1.onBoost);
        var menu = Listen(p1.onMenu);
        var confirm = Listen(p1.onUIConfirm);
        // Presses boost, menu and UI confirm together, then releases them. The recorded lists are
        // never cleared, so their counts add up across the three pause cases.
        void PressAll() {
            foreach (string b in new[] { INAMES.BOOST, INAMES.MENU, INAMES.UI_CONFIRM }) Press(b, true);
            Frames(1);
            foreach (string b in new[] { INAMES.BOOST, INAMES.MENU, INAMES.UI_CONFIRM }) Press(b, false);
            Frames(1);
        }

        var all = Binder(main).GetInstance<ISettingWriter<bool>>(SInput.bPAUSE_ALL);
        all.val = true;
        PressAll();
        // Pausing all input still lets UI confirm through, but it drops boost and menu.
        Assert.Equal((0, 0, 1), (boost.Count, menu.Count, confirm.Count));
        all.val = false;
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bPAUSE_PLAYER)[PlayerID.ONE] = true;
        PressAll();
        // Pausing player one drops the same buttons as pausing all.
        Assert.Equal((0, 0, 1), (boost.Count, menu.Count, confirm.Count));
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bPAUSE_PLAYER)[PlayerID.ONE] = false;
        Setting<Dictionary<PlayerID, bool>>(main, SInput.bPAUSE_SHIP)[PlayerID.ONE] = true;
        PressAll();
        // Pausing only the ship drops boost but lets menu and confirm through, which adds one to
        // each of their counts.
        Assert.Equal((0, 1, 2), (boost.Count, menu.Count, confirm.Count));
    }

    [Fact]
    public void HeldButtonsSplitIntoTapAndHold() {
        var p1 = P1(Begin(false));
        var click = Listen(p1.onFire1Click);
        var hold = Listen(p1.onFire1Hold);
        var use = Listen(p1.onUse);
        var equip = Listen(p1.onQEquip);

        // A 2-frame hold counts as a click. A 12-frame hold becomes a hold and must not also
        // click, so the threshold lies between those two lengths.
        Hold(INAMES.FIRE_1, 2);
        Assert.Equal(new[] { InputState.STARTED }, click);
        Assert.Empty(hold);
        Hold(INAMES.FIRE_1, 12);
        Assert.Single(click);
        Assert.Equal(InputState.STARTED, hold.First());
        Assert.Contains(InputState.ON, hold);
        Assert.Equal(InputState.ENDED, hold.Last());

        // Use splits the other way round: a long hold sends quick-equip instead of use, and a
        // short press sends use.
        Hold(INAMES.USE, 20);
        Assert.Equal(new[] { InputState.STARTED }, equip);
        Assert.Empty(use);
        Hold(INAMES.USE, 2);
        Assert.Equal(new[] { InputState.STARTED }, use);
    }

    static IntroSequence Intro(UnityEvent[] stages, UnityEvent[] fulcrum) {
        // Because the object is created in the active scene, loading another scene destroys it.
        // The private stage lists are written by reflection.
        var intro = new GameObject("Intro").AddComponent<IntroSequence>();
        Set(intro, "_stages", stages);
        Set(intro, "_fulcrumStages", fulcrum);
        return intro;
    }

    /// <summary>
    /// Each stage gets its own fresh event, so each can carry its own counter.
    /// </summary>
    static UnityEvent[] Events(int n) { return Enumerable.Range(0, n).Select(_ => new UnityEvent()).ToArray(); }

    [Fact]
    public void IntroStepsOnUseThenEndsIntoTheNextLevel() {
        // SceneManager.LoadScene takes effect on a later frame, so Begin's frames finish the load
        // before the sequence is built into the scene.
        SceneManager.LoadScene("Intro");
        var main = Begin();
        var stages = Events(2);
        var intro = Intro(stages, Events(0));
        var start = Count(Get<UnityEvent>(intro, "_onStart"));
        var end = Count(Get<UnityEvent>(intro, "_onEnd"));
        var steps = stages.Select(Count).ToArray();
        // One frame lets the sequence start, and _onStart fires once.
        Frames(1);
        Assert.Equal(1, start[0]);

        Hold(INAMES.USE, 2);
        Assert.Equal((1, 0), (steps[0][0], steps[1][0]));
        Hold(INAMES.USE, 2);
        // After the last stage the scene stays Intro. Only one more use press raises _onEnd and
        // changes the scene to Mission1.
        Assert.Equal((1, 1, 0), (steps[0][0], steps[1][0], end[0]));
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Hold(INAMES.USE, 2);
        Assert.Equal(1, end[0]);
        Assert.Equal("Mission1", SceneManager.GetActiveScene().name);
        // Gone with its scene, it steps no more.
        Hold(INAMES.USE, 2);
        Assert.Equal("Mission1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void IntroTakesTheFulcrumListOnceAllLogsAreFound() {
        var main = Begin();
        var stages = Events(2);
        var fulcrum = Events(2);
        // _useFulcrum lets the sequence switch to the fulcrum list once all text logs are found.
        var intro = Set(Intro(stages, fulcrum), "_useFulcrum", true);
        var steps = stages.Concat(fulcrum).Select(Count).ToArray();
        Frames(1);

        Hold(INAMES.USE, 2);
        Assert.Equal(new[] { 1, 0, 0, 0 }, steps.Select(s => s[0]));

        var logs = Binder(main).GetInstance<ITextLogMgr>();
        var unlocks = Binder(main).GetInstance<IUnlockMgr>();
        Assert.False(logs.allLogsFound);
        var found = Get<Dictionary<string, PrefabMeta>>(logs, "_prefabs").Values.Select(p => p.guid);
        // Every log prefab's guid is marked as unlocked under TEXT, which is meant to count all
        // logs as found. The next step then runs index 1 of the fulcrum list, so the step position
        // carries over while the list changes.
        Get<Dictionary<UnlockCat, HashSet<string>>>(unlocks, "_unlocked")[UnlockCat.TEXT] = new HashSet<string>(found);
        Hold(INAMES.USE, 2);
        Assert.Equal(new[] { 1, 0, 0, 1 }, steps.Select(s => s[0]));
    }

    [Fact]
    public void IntroSkipsOnHeldUseOnlyWhereAllowed() {
        SceneManager.LoadScene("Intro");
        var main = Begin();
        var stages = Events(3);
        var intro = Set(Intro(stages, Events(0)), "_allowSkip", false);
        var end = Count(Get<UnityEvent>(intro, "_onEnd"));
        // The scene's first stage allows the skip.
        stages[0].AddListener(intro.EnableSkip);
        Frames(1);

        // No stage has run yet and _allowSkip is false, so a long hold leaves the scene at Intro.
        Hold(INAMES.USE, 20);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        // This short press runs stage 0, whose listener enables the skip. The long hold after it
        // leaves for Mission1 without raising _onEnd.
        Hold(INAMES.USE, 2);
        Hold(INAMES.USE, 20);
        Assert.Equal("Mission1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, end[0]);
    }
}
