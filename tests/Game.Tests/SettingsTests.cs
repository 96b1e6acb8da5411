/*
 * Tests settings persistence across starts. Each test starts the game, changes preferences,
 * graphics, key rebinding or stats through their managers or services, and checks the live
 * settings in the injection binder, the engine's quality and screen state, and the files under
 * persistentDataPath. Restart resets the engine loop and starts again on the same data folder, so
 * the values read back come from those files. The last test fills the files with invalid JSON and
 * expects defaults, with the start-up saves overwriting them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using strange.extensions.injector.api;
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest {
    static string DataFile(string folder, string file) {
        // Builds persistentDataPath/folder/file.json, the layout the saved files are checked at.
        return Path.Combine(Application.persistentDataPath, folder, file + ".json");
    }

    /// <summary>The engine starts anew on the same data folder, as a second run of the game does.</summary>
    static IInjectionBinder Restart() {
        // The engine loop is reset before the new start, so the second run begins from the files
        // rather than from live objects.
        EngineLoop.Reset();
        return Binder(StartGame());
    }

    [Fact]
    public void GamePrefsSetTheLiveSettingsSaveAndComeBackOnTheNextStart() {
        var binder = Binder(StartGame());
        var prefs = (GamePrefsMgr)binder.GetInstance<IGamePrefsMgr>();
        // No file: GamePrefs' defaults hold.
        Assert.Equal(ScreenShakeSetting.NORMAL, prefs.shake);
        Assert.True(prefs.tutorial);
        Assert.Equal(1, prefs.campaignDifficulty);

        var shake = (ScreenShakeSetting)1;
        var reticle = (ReticleMode)1;
        prefs.shake = shake;
        prefs.tutorial = false;
        prefs.campaignDifficulty = 2;
        prefs.vrReticleMode = reticle;
        prefs.useTrackIr = true;
        // Each setter updates its named live setting at once.
        Assert.Equal(shake, binder.GetInstance<ISetting<ScreenShakeSetting>>(SGame.eSCREEN_SHAKE).val);
        Assert.False(binder.GetInstance<ISetting<bool>>(SGame.bTUTORIAL).val);
        Assert.Equal(reticle, binder.GetInstance<ISetting<ReticleMode>>().val);
        Assert.True(binder.GetInstance<ISetting<bool>>(SInput.bTRACKIR_ENABLED).val);
        // Setting the values writes the game file without any explicit save call.
        Assert.True(File.Exists(DataFile("settings", "game")));

        binder = Restart();
        prefs = (GamePrefsMgr)binder.GetInstance<IGamePrefsMgr>();
        Assert.Equal(shake, binder.GetInstance<ISetting<ScreenShakeSetting>>(SGame.eSCREEN_SHAKE).val);
        Assert.False(binder.GetInstance<ISetting<bool>>(SGame.bTUTORIAL).val);
        Assert.Equal(reticle, binder.GetInstance<ISetting<ReticleMode>>().val);
        Assert.True(binder.GetInstance<ISetting<bool>>(SInput.bTRACKIR_ENABLED).val);
        // The campaign difficulty has no live setting checked here, so it is read back through the
        // manager.
        Assert.Equal(2, prefs.campaignDifficulty);
    }

    [Fact]
    public void GraphicsSettersChangeSettingsAndEngineAndApplyOnTheNextStart() {
        var binder = Binder(StartGame());
        var perf = (PerfMgr)binder.GetInstance<IPerfMgr>();
        Resolution? changed = null;
        // Records the resolution passed to any resolution-change listener.
        perf.onChangeRes.AddListener((res, full) => changed = res);
        perf.volumetricLights = VolumetricMode.STATIC;
        perf.antialiasing = AntialiasingMode.FXAA;
        perf.lightMode = LightMode.LOW;
        perf.drawDistance = 150f;
        perf.bloom = false;
        perf.vertexLit = true;
        perf.fov = 95f;
        perf.guiAntialiasing = MSAAMode.X2;
        perf.fullscreen = false;
        perf.resolution = Screen.resolutions[0];
        perf.vsync = false;
        Assert.Equal(VolumetricMode.STATIC, binder.GetInstance<ISetting<VolumetricMode>>(SPerf.eVOLUMETRIC).val);
        Assert.Equal(AntialiasingMode.FXAA, binder.GetInstance<ISetting<AntialiasingMode>>(SPerf.eANTIALIASING).val);
        Assert.Equal(LightMode.LOW, binder.GetInstance<ISetting<LightMode>>(SPerf.eLIGHTMODE).val);
        Assert.Equal(150f, binder.GetInstance<ISetting<float>>(SPerf.fDRAW_DISTANCE).val);
        Assert.False(binder.GetInstance<ISetting<bool>>(SPerf.bBLOOM).val);
        Assert.Equal(95f, binder.GetInstance<ISetting<float>>(SPerf.fFOV).val);
        // MSAA X2 gives the quality settings 2 samples, and turning vsync off gives a vSyncCount
        // of 0.
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // The first listed resolution, 1280 by 720, is both announced and applied, in windowed
        // mode.
        Assert.Equal(1280, changed.Value.width);
        Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
        Assert.False(Screen.fullScreen);

        binder = Restart();
        // Every value, including the engine's anti-aliasing, vsync and screen state, is applied
        // again on the next start.
        Assert.Equal(VolumetricMode.STATIC, binder.GetInstance<ISetting<VolumetricMode>>(SPerf.eVOLUMETRIC).val);
        Assert.Equal(AntialiasingMode.FXAA, binder.GetInstance<ISetting<AntialiasingMode>>(SPerf.eANTIALIASING).val);
        Assert.Equal(150f, binder.GetInstance<ISetting<float>>(SPerf.fDRAW_DISTANCE).val);
        Assert.Equal(95f, binder.GetInstance<ISetting<float>>(SPerf.fFOV).val);
        Assert.Equal(MSAAMode.X2, binder.GetInstance<ISetting<MSAAMode>>().val);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
        Assert.False(Screen.fullScreen);
        Assert.Equal(LightMode.LOW, binder.GetInstance<ISetting<LightMode>>(SPerf.eLIGHTMODE).val);
        Assert.False(binder.GetInstance<ISetting<bool>>(SPerf.bBLOOM).val);
        Assert.True(binder.GetInstance<ISetting<bool>>(SPerf.bVERTEX_LIT).val);
        // A camera made after the start takes them.
        var cam = new GameObject("Cam", typeof(Camera), typeof(SENaturalBloomAndDirtyLens), typeof(WorldCam));
        // Bloom is disabled and vertex-lit rendering is chosen on the new camera.
        Assert.False(cam.GetComponent<SENaturalBloomAndDirtyLens>().enabled);
        Assert.Equal(RenderingPath.VertexLit, cam.GetComponent<Camera>().renderingPath);
    }

    [Fact]
    public void UnlistedResolutionFallsBackToTheLargestAndNoaaLevelForcesOneSampleUnsaved() {
        var binder = Binder(StartGame());
        var perf = (PerfMgr)binder.GetInstance<IPerfMgr>();
        // 1000 by 700 is not a listed resolution, so the setter falls back to the largest, 1920 by
        // 1080.
        perf.resolution = new Resolution { width = 1000, height = 700 };
        Assert.Equal(1920, perf.resolution.width);
        Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });

        perf.guiAntialiasing = MSAAMode.X2;
        // Keeps the saved system file from before the noaa quality level, to show later that the
        // file is untouched.
        string saved = File.ReadAllText(DataFile("settings", "system"));
        QualitySettings.names = new[] { "noaa" };
        perf.guiAntialiasing = MSAAMode.X8;
        // Under noaa, the X8 request is forced to one sample and the live setting reads X1, but
        // nothing is written to the file.
        Assert.Equal(1, QualitySettings.antiAliasing);
        Assert.Equal(MSAAMode.X1, binder.GetInstance<ISetting<MSAAMode>>().val);
        Assert.Equal(MSAAMode.X1, perf.guiAntialiasing);
        Assert.Equal(saved, File.ReadAllText(DataFile("settings", "system")));
        // A launch without anti-aliasing keeps the stored choice for the next.
        EngineLoop.Reset();
        QualitySettings.names = new[] { "noaa" };
        StartGame();
        Assert.Equal(MSAAMode.X2, Restart().GetInstance<ISetting<MSAAMode>>().val);
    }

    [Fact]
    public void RebindingDataIsKeptByKeyAndWrittenOnSave() {
        var rebinding = (RebindingDataServiceExt)Binder(StartGame()).GetInstance<IRebindingDataService>();
        // A second SetData on the same key replaces the first, and nothing reaches disk until
        // Save.
        rebinding.SetData("player1", "<a/>");
        rebinding.SetData("player1", "<b/>");
        Assert.Equal("<b/>", rebinding.GetData("player1"));
        Assert.False(File.Exists(DataFile("controls", "bindings")));

        rebinding.Save();
        // A new service reads the saved file; a key that was never set reads as null.
        var read = new RebindingDataServiceExt();
        Assert.Equal("<b/>", read.GetData("player1"));
        Assert.Null(read.GetData("player2"));
    }

    [Fact]
    public void StatsSaveAndReadBackAndRunFileIsDeleted() {
        var stats = (StatsDataServiceExt)Binder(StartGame()).GetInstance<IStatsDataService>();
        var fresh = stats.newStats;
        // New stats hold every StatName except the first value, each with every StatCat except the
        // first, and all totals are zero.
        Assert.Equal(Enum.GetValues<StatName>().Skip(1), fresh.Keys);
        Assert.All(fresh.Values, s => Assert.Equal(Enum.GetValues<StatCat>().Skip(1), s.cats.Keys));
        Assert.All(fresh.Values, s => Assert.Equal(0f, s.totals.total));
        Assert.Null(stats.savedRunStats);

        // The first stat: on load the totals are rebuilt from its tags; a larger saved peak is kept.
        // Saved before its ENEMY category was known, it gains that category on load.
        StatName name = fresh.Keys.First();
        Dictionary<StatName, StatNameData> global = stats.GetGlobalStats();
        // A gun tag total of 5 in WEAPON, a removed ENEMY category and a saved per-run peak of 9
        // are stored as global stats. A run total of 3 is saved separately.
        global[name].cats[StatCat.WEAPON].tags["gun"] = new StatData { total = 5f };
        global[name].cats.Remove(StatCat.ENEMY);
        global[name].totals.maxPerRun = 9f;
        stats.SetGlobalStats(global);
        fresh[name].totals.total = 3f;
        stats.SaveRunStats(fresh);

        // A new service reads from disk. The total is rebuilt as 5 from the gun tag, the peak of 9
        // is kept, and ENEMY is restored.
        var read = new StatsDataServiceExt();
        StatNameData stat = read.GetGlobalStats()[name];
        Assert.Equal(5f, stat.totals.total);
        Assert.Equal(9f, stat.totals.maxPerRun);
        Assert.Equal(5f, stat.cats[StatCat.WEAPON].tags["gun"].total);
        Assert.Equal(Enum.GetValues<StatCat>().Skip(1), stat.cats.Keys);
        Assert.Equal(3f, read.savedRunStats[name].totals.total);

        // Deleting the run stats removes the file and clears them for this service and for any
        // service created later.
        read.DeleteRunStats();
        Assert.False(File.Exists(DataFile("save", "runstats")));
        Assert.Null(read.savedRunStats);
        Assert.Null(new StatsDataServiceExt().savedRunStats);
    }

    [Fact]
    public void UnreadableFilesReadAsDefaults() {
        foreach (var (folder, file) in new[] { ("settings", "game"), ("settings", "system"), ("controls", "bindings"), ("save", "stats") }) {
            Directory.CreateDirectory(Path.GetDirectoryName(DataFile(folder, file)));
            // Every file gets the same invalid JSON, so each reader must fall back to its
            // defaults.
            File.WriteAllText(DataFile(folder, file), "{ not json");
        }
        var binder = Binder(StartGame());
        var prefs = (GamePrefsMgr)binder.GetInstance<IGamePrefsMgr>();
        Assert.Equal(1, prefs.campaignDifficulty);
        // FOV 80 is the graphics default when the system file cannot be read.
        Assert.Equal(80f, binder.GetInstance<ISetting<float>>(SPerf.fFOV).val);
        Assert.Null(((RebindingDataServiceExt)binder.GetInstance<IRebindingDataService>()).GetData("player1"));
        var stats = (StatsDataServiceExt)binder.GetInstance<IStatsDataService>();
        Assert.All(stats.GetGlobalStats().Values, s => Assert.Equal(0f, s.totals.total));
        // The saves at start replace the broken files.
        Assert.Contains("\"campaignDifficulty\": 1", File.ReadAllText(DataFile("settings", "game")));
        Assert.Contains("\"fov\": 80", File.ReadAllText(DataFile("settings", "system")));
    }
}
