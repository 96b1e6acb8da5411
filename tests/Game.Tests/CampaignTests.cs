/*
 * Tests for the campaign manager, difficulty, player spawn data, exit and death scene flow, level
 * delay and music, and perks, all driven through a started game in real scenes. Each test starts a
 * run with StartIn or StartGame and reads services from the game's binder, so the managers under
 * test are the running ones. Several tests write serialized fields on loaded prefabs or on statics
 * through reflection before acting, and one puts a static back at the end because it outlives the
 * run. Frames advance the engine so scene loads, triggers and timers can take effect before the
 * assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FMOD.Studio;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each helper takes the game's root object from a start and reaches the live services through
/// Binder, so every test goes through the running game's own wiring.
/// </summary>
public class CampaignTests : SceneTest {
    /// <summary>
    /// A new run of the program in the scene: the engine starts afresh in it, then the program starts.
    /// </summary>
    static GameObject StartIn(string scene) {
        // The reset comes before the load so nothing from an earlier run's loop is carried into
        // the new scene.
        EngineLoop.Reset();
        SceneManager.LoadScene(scene);
        // One frame lets the loaded scene become active before the game starts, so the manager
        // reads the right level.
        Frames(1);
        return StartGame();
    }

    static CampaignMgr Levels(GameObject main) {
        // The cast reaches CampaignMgr-only members such as introLevel and PerkBounds that the
        // interface does not give.
        return (CampaignMgr)Binder(main).GetInstance<ILevelMgr>();
    }

    /// <summary>
    /// Read on each use so it follows any scene load a test has triggered.
    /// </summary>
    static string scene { get { return SceneManager.GetActiveScene().name; } }

    static float Factor(GameObject main, WorldFactor f) {
        // Each world factor is a keyed float setting, so the factor itself picks the binding.
        return Binder(main).GetInstance<ISetting<float>>(f).val;
    }

    static Player_Mediator Player(GameObject main, string name) {
        // The object is parented under the game root so it takes part in the run; the mediator is
        // read after Player_View is added, so it is expected to come with the view.
        var go = new GameObject(name);
        go.transform.SetParent(main.transform);
        go.AddComponent<Player_View>();
        return go.GetComponent<Player_Mediator>();
    }

    /// <summary>The perk prefab of Perks.json, whose serialized fields a test sets as the prefab holds them.</summary>
    static Perk Prefab(string id) {
        return Resources.Load<Perk>("Perks/" + id);
    }

    static FieldInfo Static(Type t, string field) {
        // Only non-public static fields are found; a wrong name gives null and the following
        // SetValue or GetValue throws.
        return t.GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
    }

    [Fact]
    public void CampaignGivesItsLevelsFromThePlaylist() {
        // Mission2 of a playlist of Intro, Mission1 to Mission3 and Win: the current number is 2,
        // the next is 3, and three missions are counted, the intro and Win not among them.
        var lm = Levels(StartIn("Mission2"));
        Assert.Equal("Intro", lm.introLevel);
        Assert.Equal("Mission1", lm.firstLevel);
        Assert.Equal(2, lm.currentLevel);
        Assert.Equal("Mission3", lm.nextLevel);
        Assert.Equal(3, lm.nextLevelNum);
        Assert.False(lm.endLevel);
        Assert.Equal(3, lm.missions);
        Assert.Equal(GameMode.CAMPAIGN, lm.mode);

        // On the last mission there is no next number (-1), yet the next level name is still Win,
        // the scene after the playlist.
        var last = Levels(StartIn("Mission3"));
        Assert.True(last.endLevel);
        Assert.Equal(-1, last.nextLevelNum);
        Assert.Equal("Win", last.nextLevel);
    }

    [Fact]
    public void LevelsOutOfRangeOrOutsideThePlaylistAreEmpty() {
        // The lobby is not in the playlist, so its current number is -1 and it has no next level.
        var lm = Levels(StartIn("Lobby"));
        Assert.Equal(-1, lm.currentLevel);
        Assert.Equal(string.Empty, lm.nextLevel);
        // Index 4 is the slot after Mission3, which holds Win; 5 and -1 fall outside and give an
        // empty string.
        Assert.Equal("Win", lm.GetLevel(4));
        Assert.Equal(string.Empty, lm.GetLevel(5));
        Assert.Equal(string.Empty, lm.GetLevel(-1));
    }

    [Fact]
    public void DifficultyIsKeptAcrossManagers() {
        var lm = Levels(StartIn("Mission1"));
        // A fresh manager starts at difficulty 1 of a maximum of 2.
        Assert.Equal(1, lm.difficulty);
        Assert.Equal(2, lm.maxDifficulty);
        // A difficulty chosen for the run, as the static field holds it.
        Static(typeof(CampaignMgr), "_difficulty").SetValue(null, 2);

        // A new start builds a new manager, which must pick up the difficulty from the static.
        var main = StartIn("Mission2");
        Assert.Equal(2, Levels(main).difficulty);
        // The new manager pushed its difficulty into the world factors.
        Assert.Equal(1.25f, Factor(main, WorldFactor.NANOCART_COST));
        // Quitting to the menu drops it (MenuTests); the static outlives this run, so it is put back.
        Static(typeof(CampaignMgr), "_difficulty").SetValue(null, 1);
    }

    [Fact]
    public void SpawnDataMergesPerPlayerAndIsKeptUntilClear() {
        var lm = Levels(StartIn("Mission1"));
        // Cleared first because spawn data can survive from an earlier run of the same process.
        lm.Clear();
        var one = new PlayerSpawnData { mode = SaveMode.PREFAB };
        // Two separate calls, one per player: the second must add PlayerID.TWO without dropping
        // ONE.
        lm.SetPlayerSpawnData(new Dictionary<PlayerID, PlayerSpawnData> { { PlayerID.ONE, one } });
        lm.SetPlayerSpawnData(new Dictionary<PlayerID, PlayerSpawnData> { { PlayerID.TWO, new PlayerSpawnData { mode = SaveMode.PREFAB } } });
        // Marks TWO as saved; the next manager must see the change.
        lm.SetPlayerSaved(PlayerID.TWO);

        var next = Levels(StartIn("Mission2"));
        // The parameterless get gives back ONE's very instance, kept across a level load.
        Assert.Same(one, next.GetPlayerSpawnData());
        Assert.Equal(SaveMode.PREFAB, one.mode);
        // ONE still holds PREFAB while TWO turned to SAVE, so marking one player saved touches no
        // other.
        Assert.Equal(SaveMode.SAVE, next.GetPlayerSpawnData(PlayerID.TWO).mode);
        // Missing data: none is made up.
        next.SetPlayerSaved(PlayerID.THREE);
        Assert.Null(next.GetPlayerSpawnData(PlayerID.THREE));
        // After Clear even the default player's data is gone.
        next.Clear();
        Assert.Null(next.GetPlayerSpawnData());
    }

    [Fact]
    public void PerksFollowTheNaniteThresholds() {
        var lm = Levels(StartIn("Mission1"));
        int prev, next;
        // With no nanites the first perk sits at 800, the lower bound at 0.
        lm.PerkBounds(0, out prev, out next);
        Assert.Equal((0, 800), (prev, next));
        // The comment's bounds are "about" 2128 and 3984: float rounding lifts each later step by one.
        lm.PerkBounds(2200, out prev, out next);
        Assert.Equal((2129, 3985), (prev, next));
        // From 900 to 2200 only the 2129 step is crossed, since 900 already lies past 800, so one
        // perk is earned.
        Assert.Equal(1, lm.PerksEarned(900, 2200));
    }

    /// <summary>The player flies into the level's exit.</summary>
    static void Exit(GameObject main) {
        // Putting the player on the portal's position is enough to trigger the exit, and two
        // frames let the trigger fire and the load begin.
        main.GetComponentInChildren<Player_Mediator>().transform.position = UnityEngine.Object.FindObjectOfType<ExitPortal>().transform.position;
        Frames(2);
    }

    [Fact]
    public void ReachingTheExitLoadsTheNextMissionAndAfterTheLastTheWinScene() {
        var main = StartGame();
        Mission(main, 3);
        foreach (string next in new[] { "Mission2", "Mission3", "Win" }) {
            // Generate builds the loaded mission's level before each exit; on Win the loop ends
            // after the check.
            Generate(main);
            Assert.Single(main.GetComponentsInChildren<Player_Mediator>());
            Exit(main);
            Assert.Equal(next, scene);
            // The level's ships and mobs went with it.
            Assert.Empty(main.GetComponentsInChildren<IChassis_Mediator>());
            // The next mission is set up the way Mission(main, 3) set up the first, before it is
            // generated.
            if (next != "Win") Level(3);
        }
    }

    [Fact]
    public void ContinueAfterAWonLevelStartsTheNextLevelWithTheSavedShip() {
        var main = StartGame();
        // The crate sits at the player's start, holding a Blaster with a factor of 0.3 that must
        // survive the save.
        Crate(Mission(main, 3), Module("Blaster", new FactorInfo { factor = 0.3f }), Vector3.zero);
        Generate(main);
        // A held Use takes the crate and equips it.
        Rewired.VirtualDevice.SetButton(0, INAMES.USE, true);
        Frames(20);
        Rewired.VirtualDevice.SetButton(0, INAMES.USE, false);
        Exit(main);

        // The next run, from the main menu.
        EngineLoop.Reset();
        main = StartGame();
        MenuScene();
        MainMenu();
        Module("Blaster");
        // The continue button shows only because the won level left a save behind.
        Assert.True(cont.gameObject.activeSelf);
        Click(cont);
        Assert.Equal("Mission2", scene);
        Level(3);
        Generate(main);
        var player = Assert.Single(main.GetComponentsInChildren<Player_Mediator>());
        // The saved ship comes back as the Brute prefab, not a default.
        Assert.Equal("Brute(Clone)", player.name);
        var blaster = Assert.Single(player.modules[ModuleType.PRIMARY]);
        // The Blaster is kept in slot 0 of the primary modules with its 0.3 factor.
        Assert.Equal((0, 0.3f), (blaster.currentSlot, blaster.factorInfos[0].factor));
    }

    [Fact]
    public void DeathLoadsTheLoseSceneAndRestartTheFirstMission() {
        var main = StartGame();
        // Seed 7 fixes the mission layout, and Lava is a child of the generator, so it is built
        // into the level at the start.
        var gen = Mission(main, 7);
        // Lava at the start takes the player's health, 15 a second, to none.
        var lava = Child(gen.gameObject, "Lava");
        lava.AddComponent<SphereCollider>().isTrigger = true;
        lava.AddComponent<DamageZone>();
        Generate(main);
        Frames(100);
        // At 15 a second the range allows for about two seconds of lava since 100 health.
        Assert.InRange(Get<float>(main.GetComponentInChildren<Player_Mediator>(), "_health"), 60f, 80f);
        Assert.NotEqual("Lose", scene);
        // Three hundred more frames take the player to no health and the game to the Lose scene.
        Frames(300);
        Assert.Equal("Lose", scene);
        // Restart is sent from a fresh start in Lose and must land on the first mission, not the
        // one lost.
        Binder(StartIn("Lose")).GetInstance<ModeRestartSignal>().Dispatch(new SignalDummy());
        Assert.Equal("Mission1", scene);
    }

    [Fact]
    public void LevelOnDelayLoadsItsSceneAfterItsDelay() {
        var main = StartIn("Main");
        SceneManager.LoadScene("Lose");
        SceneManager.LoadScene("Main");
        var go = new GameObject("Delay");
        go.transform.SetParent(main.transform);
        var delay = go.AddComponent<LevelOnDelay>();
        delay.delay = 0.5f;
        // The target is the build index after Main, which the later assertion expects to be Lose.
        delay.level = SceneManager.GetActiveScene().buildIndex + 1;
        // Twenty frames are still short of the 0.5 s delay; ten more pass it.
        Frames(20);
        Assert.Equal("Main", scene);
        Frames(10);
        Assert.Equal("Lose", scene);
    }

    [Fact]
    public void LevelMetaPlaysItsMusicAndTheNextStopsTheLast() {
        // The object is inactive while the component is added and its music set, so the path is in
        // place before Unity runs the component's start-up code on activation.
        EventInstance Music(string level, string path) {
            var main = StartIn(level);
            var go = new GameObject(level);
            go.SetActive(false);
            go.transform.SetParent(main.transform);
            Set(go.AddComponent<LevelMeta>(), "_music", path);
            go.SetActive(true);
            Frames(1);
            // The music manager keeps the one current instance in a static, read right after each
            // level's meta has started.
            return (EventInstance)Static(typeof(MusicMgr), "_music").GetValue(null);
        }
        var first = Music("Mission1", "event:/Music/One");
        var second = Music("Mission2", "event:/Music/Two");
        Assert.Equal("event:/Music/One", first.path);
        Assert.Equal("event:/Music/Two", second.path);
        var state = PLAYBACK_STATE.STOPPED;
        // The second level's music plays and the first's instance, kept from its own level, reads
        // stopped.
        second.getPlaybackState(ref state);
        Assert.Equal(PLAYBACK_STATE.PLAYING, state);
        first.getPlaybackState(ref state);
        Assert.Equal(PLAYBACK_STATE.STOPPED, state);
    }

    [Fact]
    public void PerkMgrSplitsPerksFromMinisAndSpawnsById() {
        var main = StartGame();
        // Perk3 becomes a mini with a single copy; the edits are on the loaded prefab, so the
        // manager sees them.
        Set(Prefab("Perk3"), "_mini", true);
        Set(Prefab("Perk3"), "_maxCopies", 1);
        var mgr = (PerkMgr)Binder(main).GetInstance<IPerkMgr>();
        var player = Player(main, "Player");

        // Ordinary perks come first and the mini last, whatever their ids.
        Assert.Equal(new[] { "Perk1", "Perk2", "Perk4", "Perk3" }, mgr.GetPerks().Select(p => p.perkID));
        Assert.True(mgr.IsPerkMini("Perk3"));
        Assert.False(mgr.IsPerkMini("Perk1"));
        Assert.Equal("Perk3", mgr.GetRndMiniPerk(player).perkID);
        mgr.OnApplyPerk("Perk3", player);
        // Once the player holds Perk3's only copy no mini is left to offer, and null is given, not
        // another perk.
        Assert.Null(mgr.GetRndMiniPerk(player));

        var spawned = mgr.Spawn("Perk2");
        // Spawn gives a new object, not the prefab itself.
        Assert.NotSame(Prefab("Perk2").gameObject, spawned);
        Assert.Equal("Perk2", spawned.GetComponent<Perk>().perkID);
        // An unknown id throws rather than returning null.
        Assert.Throws<IndexOutOfRangeException>(() => mgr.Spawn("Perk9"));
    }

    [Fact]
    public void AddedPerkSetsTheChassisFactorsAndCountsCopiesPerPlayer() {
        var main = StartGame();
        var field = typeof(Perk).GetField("worldFactors", BindingFlags.NonPublic | BindingFlags.Instance);
        // The JSON is read into the field's own type, so the test writes the perk's lists as the
        // prefab would hold them.
        field.SetValue(Prefab("Perk1"), JsonConvert.DeserializeObject(
            "[{type: 'NANOCART_COST', val: 0.5, add: false}, {type: 'AMMO_DECAY', val: 0.25, add: true}]", field.FieldType));
        field = typeof(Perk).GetField("ammoRegenMods", BindingFlags.NonPublic | BindingFlags.Instance);
        field.SetValue(Prefab("Perk1"), JsonConvert.DeserializeObject("[{ammoType: 'NUM', delayAdd: 1, rateFactor: 2}]", field.FieldType));
        var a = Player(main, "A");
        var b = Player(main, "B");
        var addPerk = Binder(main).GetInstance<AddPerkSignal>();

        // Dispatched twice to A: each dispatch adds one more Perk under A.
        addPerk.Dispatch("Perk1", a);
        addPerk.Dispatch("Perk1", a);
        Assert.Equal(0.5f, Factor(main, WorldFactor.NANOCART_COST));
        Assert.Equal(1.5f, Factor(main, WorldFactor.AMMO_DECAY));
        // NUM stands for every ammo type.
        Assert.Equal(7, Get<IDictionary>(a, "_ammoRegen").Count);
        Assert.Equal(2, a.GetComponentsInChildren<Perk>().Length);
        var mgr = (PerkMgr)Binder(main).GetInstance<IPerkMgr>();
        // Copies are counted per player, so B has none.
        Assert.Equal(2, mgr.CurrentCopies("Perk1", a));
        Assert.Equal(0, mgr.CurrentCopies("Perk1", b));
    }

    [Fact]
    public void RandomPerksKeepToVisibilityCapsUnlocksAndTheBasicRule() {
        var main = StartGame();
        // Perk1 is the basic perk, Perk2 has one copy, Perk3 is hidden.
        Set(Prefab("Perk1"), "_basic", true);
        Set(Prefab("Perk2"), "_maxCopies", 1);
        Set(Prefab("Perk3"), "_visible", false);
        var mgr = (PerkMgr)Binder(main).GetInstance<IPerkMgr>();
        var a = Player(main, "A");
        var b = Player(main, "B");
        // A takes Perk2's only copy before any draw.
        mgr.OnApplyPerk("Perk2", a);

        // Perk4 is locked (not in Unlocks.json), Perk3 hidden, and a has Perk2's only copy.
        Assert.Equal(new[] { "Perk1", "Perk2" }, mgr.GetRndPerks(3, 1, b).Select(p => p.perkID).OrderBy(s => s));
        Assert.Equal(new[] { "Perk1" }, mgr.GetRndPerks(3, 1, a).Select(p => p.perkID));
        // Without a basic perk the last slot stays empty.
        Set(Prefab("Perk1"), "_basic", false);
        // With Perk1 no longer basic, a draw for B gives back one perk only.
        Assert.Single(mgr.GetRndPerks(2, 1, b));
    }
}
