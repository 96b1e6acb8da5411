/*
 * Sets up strange injection for a game context. MapBindings runs settings, services, mode bindings
 * and eager instances in that order, so a subclass's bindings come after the shared ones and
 * before the eager pass. Each setting is a single object bound twice under one name, as ISetting
 * and as ISettingWriter, so readers see every write. Names keep same-typed settings apart: many
 * float settings coexist because each has its own enum key. Per-player input settings are
 * dictionaries keyed by the four local players, while HUD layouts get one setting per player ID.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using strange.extensions.context.impl;
using UnityEngine;

/// <summary>
/// Base of the game's contexts. Binds what every mode needs (the settings, the data services and the
/// managers), then the mode's own bindings, then makes the eager singletons; launching dispatches
/// StartSignal.
/// </summary>
public class MainContext : Context {
    /// <summary>
    /// The four local seats; the per-player settings, control managers and HUD layouts are made for
    /// exactly these.
    /// </summary>
    private static readonly PlayerID[] LOCAL_PLAYERS = { PlayerID.ONE, PlayerID.TWO, PlayerID.THREE, PlayerID.FOUR };

    public MainContext(MonoBehaviour contextView) : base(contextView) {
    }

    protected override void MapBindings() {
        BindSettings();
        BindServices();
        ModeSpecificBindings();
        EagerInstantiation();
    }

    /// <summary>
    /// Dispatches once, after every binding and eager instance exists.
    /// </summary>
    protected override void Launch() {
        injectionBinder.GetInstance<StartSignal>().Dispatch();
    }

    /// <summary>
    /// Hook for subclasses; whatever they bind here comes after the shared settings and services.
    /// </summary>
    protected virtual void ModeSpecificBindings() {
    }

    /// <summary>
    /// The graphics manager and the players' control managers are made here so that the saved
    /// graphics settings and control preferences apply at start.
    /// </summary>
    protected virtual void EagerInstantiation() {
        // Resolves the four named PlayerCtrlMgr values bound in BindServices; the results are
        // discarded, because the resolving itself is the purpose.
        foreach (PlayerID id in LOCAL_PLAYERS) {
            injectionBinder.GetInstance<IPlayerCtrlMgr>(id);
        }
    }

    /// <summary>
    /// One Setting, read through ISetting and written through ISettingWriter; unnamed when name is
    /// null.
    /// </summary>
    protected Setting<T> BindSetting<T>(object name, T value) {
        // The same object goes under both interfaces, so a write through ISettingWriter is seen by
        // every ISetting reader of that name.
        Setting<T> setting = new Setting<T>();
        setting.val = value;
        BindValue<ISetting<T>>(name, setting);
        BindValue<ISettingWriter<T>>(name, setting);
        return setting;
    }

    /// <summary>
    /// Binds an empty dictionary built with the given comparer; callers fill it afterwards through
    /// the returned setting's val.
    /// </summary>
    protected Setting<Dictionary<K, V>> BindSettingDictionary<K, V>(object name, IEqualityComparer<K> comparer) {
        return BindSetting<Dictionary<K, V>>(name, new Dictionary<K, V>(comparer));
    }

    /// <summary>
    /// JSON of the model interface T is read into T's bound class.
    /// </summary>
    protected void BindJsonModelConverter<T>() {
        // Named by typeof(T), so each model type gets its own JsonConverter binding.
        BindValue<JsonConverter>(typeof(T), new JsonModelConverter<T>(injectionBinder));
    }

    /// <summary>
    /// A null name gives an unnamed binding, found by type alone; any other object becomes the name
    /// that separates bindings of the same type.
    /// </summary>
    private void BindValue<T>(object name, object value) {
        var binding = injectionBinder.Bind<T>();
        if (name != null) {
            binding.ToName(name);
        }
        binding.ToValue(value);
    }

    private void BindSettings() {
        BindSetting<bool>(GApp.bQUITTING, false);
        BindSetting<Transform>(GApp.tCONTEXT_PARENT, null);
        BindSetting<bool>(GApp.bVR_PRESENT, false);
        BindSetting<bool>(GApp.bFORCE_VR, false);
        // Unnamed, so this is the ISetting<GameState> injected wherever no name is given.
        BindSetting<GameState>(null, GameState.GENERATING);
        BindSetting<List<Font>>(null, new List<Font>());

        // Starts as null until something writes it through ISettingWriter.
        BindSetting<ProjectileLayers>(SWorld.PROJECTILE_LAYERS, null);
        // Layer masks start empty, so a raycast using one hits nothing until it is written.
        foreach (SWorld key in new[] { SWorld.lMAP_VIS_LAYERS, SWorld.lENEMY_VIS_LAYERS, SWorld.lENV_LAYERS, SWorld.lMARKER_ENV_LAYERS,
                SWorld.lENEMY_AVOID_LAYERS, SWorld.lMAP_CHECK_LAYERS, SWorld.lAUTOAIM_LAYERS, SWorld.lVOLUMETRIC_LAYERS }) {
            BindSetting<LayerMask>(key, new LayerMask());
        }
        foreach (SWorld key in new[] { SWorld.sPLAYER_LAYER, SWorld.sSHUNT_LAYER, SWorld.sSHIELD_TAG, SWorld.sPRJ_TAG }) {
            BindSetting<string>(key, string.Empty);
        }
        foreach (SWorld key in new[] { SWorld.fAMMO_DECAY, SWorld.fNANITE_DECAY, SWorld.fDROP_FLATNESS }) {
            BindSetting<float>(key, 0f);
        }
        foreach (ProjectileSpeed key in new[] { ProjectileSpeed.P_SLOW, ProjectileSpeed.P_MED, ProjectileSpeed.P_FAST,
                ProjectileSpeed.S_SLOW, ProjectileSpeed.S_MED, ProjectileSpeed.S_FAST }) {
            BindSetting<float>(key, 0f);
        }
        // Every SDifficulty value except bALLOW_SAVE_ANYWHERE becomes a float at 0, so a new
        // SDifficulty value automatically becomes a float setting; that one exception is a bool,
        // bound next.
        foreach (SDifficulty key in Tools.EnumValues<SDifficulty>()) {
            if (key != SDifficulty.bALLOW_SAVE_ANYWHERE) {
                BindSetting<float>(key, 0f);
            }
        }
        BindSetting<bool>(SDifficulty.bALLOW_SAVE_ANYWHERE, false);
        // World factors start at 1, unlike the other float settings, which start at 0.
        foreach (WorldFactor key in Tools.EnumValues<WorldFactor>()) {
            BindSetting<float>(key, 1f);
        }

        // Keys of several enum types share one loop; values of different enum types are never
        // equal, so AmmoType.BULLET and ModuleType.ENGINE stay separate names even if their
        // numbers match.
        foreach (object key in new object[] { AmmoType.BULLET, AmmoType.ENERGY, AmmoType.ADVANCED, AmmoType.MISSILE, AmmoType.DART,
                AmmoType.NANITES, AmmoType.PLASMA, ModuleType.ENGINE, ModuleType.HULL, ModuleType.ITEM, ModuleType.PRIMARY,
                ModuleType.SECONDARY, SPickups.HEALTH_SETTINGS, DropPool.DropType.HP }) {
            BindSetting<PickupTypeSettings>(key, null);
        }

        BindSetting<float>(SInput.fTARGET_ANGLE, 0f);
        BindSetting<bool>(SInput.bPAUSE_ALL, false);
        BindSetting<bool>(SInput.bTRACKIR_ENABLED, false);
        foreach (SInput key in new[] { SInput.bMOUSE_INVERT_Y, SInput.bCTRL_INVERT_Y, SInput.bPAUSE_PLAYER, SInput.bPAUSE_SHIP }) {
            BindPlayerSetting(key, false);
        }
        BindPlayerSetting(SInput.bSMOOTH_MOUSE, true);
        BindPlayerSetting(SInput.bMAP_ZOOM, false);
        BindPlayerSetting(SInput.bAUTOLEVEL, false);
        BindPlayerSetting(SInput.bSNAP_ROLL, false);
        // The type is given explicitly because null alone gives no T.
        BindPlayerSetting<string>(SInput.sCTRL_LAYOUT, null);
        // Smoothing time (0.1) and mouse sensitivity (1) are the only per-player floats that do
        // not start at 0.
        BindPlayerSetting(SInput.fSMOOTH_TIME, 0.1f);
        BindPlayerSetting(SInput.fMOUSE_SENSITIVITY, 1f);
        foreach (SInput key in new[] { SInput.fMOUSE_ACCEL, SInput.fCTRL_AIM_ACCEL, SInput.fCTRL_MOVE_ACCEL }) {
            BindPlayerSetting(key, 0f);
        }

        BindSetting<float>(SPerf.fAI_RATE, 0f);
        BindSetting<LightMode>(SPerf.eLIGHTMODE, LightMode.FULL);
        BindSetting<VolumetricMode>(SPerf.eVOLUMETRIC, VolumetricMode.DYNAMIC);
        BindSetting<bool>(SPerf.bLOW_QUALITY_VOLUMETRICS, false);
        BindSetting<AntialiasingMode>(SPerf.eANTIALIASING, AntialiasingMode.SMAA);
        // MSAAMode, ReticleMode and Language are unnamed, so each is the only setting of its type.
        BindSetting<MSAAMode>(null, MSAAMode.X8);
        BindSetting<float>(SPerf.fDRAW_DISTANCE, 300f);
        BindSetting<bool>(SPerf.bBLOOM, true);
        BindSetting<bool>(SPerf.bVERTEX_LIT, false);
        BindSetting<float>(SPerf.fFOV, 80f);

        BindSetting<ScreenShakeSetting>(SGame.eSCREEN_SHAKE, ScreenShakeSetting.NORMAL);
        BindSetting<ScreenShakeSetting>(SGame.eVR_CAM_ROLL, ScreenShakeSetting.NORMAL);
        BindSetting<TunnellingMode>(SGame.eVR_TUNNELLING, default(TunnellingMode));
        BindSetting<ReticleMode>(null, default(ReticleMode));
        BindSetting<bool>(SGame.bTUTORIAL, true);
        BindSetting<bool>(SGame.bVR_TIPS, true);
        BindSetting<Language>(null, Language.EN);
        // HUD layout is named by the player ID itself, one setting per player, not a dictionary
        // like the input settings.
        foreach (PlayerID id in LOCAL_PLAYERS) {
            BindSetting<HudWeaponsLayout>(id, HudWeaponsLayout.SPLIT);
        }
    }

    /// <summary>
    /// A per-player setting, with an entry for each local player.
    /// </summary>
    private void BindPlayerSetting<T>(SInput key, T value) {
        // Each local player gets an entry equal to value; if T were a mutable reference type, all
        // four entries would share one object.
        var perPlayer = BindSettingDictionary<PlayerID, T>(key, default(PlayerIDComparer)).val;
        foreach (PlayerID id in LOCAL_PLAYERS) {
            perPlayer.Add(id, value);
        }
    }

    private void BindServices() {
        // Each interface here gets one shared instance of its class.
        injectionBinder.Bind<ITime>().To<UnityTime>().ToSingleton();
        injectionBinder.Bind<IVRManager>().To<VRManager>().ToSingleton();
        injectionBinder.Bind<ISoundMgr>().To<SoundMgr>().ToSingleton();
        injectionBinder.Bind<IGamePrefsDataService>().To<GamePrefsDataServiceExt>().ToSingleton();
        injectionBinder.Bind<IGamePrefsMgr>().To<GamePrefsMgr>().ToSingleton();
        injectionBinder.Bind<IPerfDataService>().To<PerfDataServiceExt>().ToSingleton();
        injectionBinder.Bind<IPerfMgr>().To<PerfMgr>().ToSingleton();
        injectionBinder.Bind<IRebindingDataService>().To<RebindingDataServiceExt>().ToSingleton();
        injectionBinder.Bind<IStatsDataService>().To<StatsDataServiceExt>().ToSingleton();
        injectionBinder.Bind<IPlayerDataService>().To<PlayerDataServiceExt>().ToSingleton();
        injectionBinder.Bind<ILangMgr>().To<LangMgr>().ToSingleton();
        injectionBinder.Bind<IUnlockMgr>().To<UnlockMgr>().ToSingleton();
        injectionBinder.Bind<IWorldFactorMgr>().To<WorldFactorMgr>().ToSingleton();
        injectionBinder.Bind<IStatsMgr>().To<StatsMgr>().ToSingleton();
        injectionBinder.Bind<IAutoAimer>().To<AutoAimer>().ToSingleton();
        injectionBinder.Bind<IPerkMgr>().To<PerkMgr>().ToSingleton();
        injectionBinder.Bind<IBlueprintManager>().To<BlueprintManager>().ToSingleton();
        injectionBinder.Bind<ITextLogMgr>().To<TextLogMgr>().ToSingleton();
        injectionBinder.Bind<ICampaignUnlockMgr>().To<CampaignUnlockMgr>().ToSingleton();
        injectionBinder.Bind<ICodexMgr>().To<CodexMgr>().ToSingleton();
        injectionBinder.Bind<ICtrlMgr>().To<CtrlMgr>().ToSingleton();
        injectionBinder.Bind<ITrackIrMgr>().To<TrackIrMgr>().ToSingleton();
        // Named value bindings: the four PlayerCtrlMgr objects are built here, each with its
        // player ID, not by the injector.
        foreach (PlayerID id in LOCAL_PLAYERS) {
            injectionBinder.Bind<IPlayerCtrlMgr>().ToName(id).ToValue(new PlayerCtrlMgr(id));
        }
        // The main menu's campaign start.
        commandBinder.Bind<CampaignStartSignal<Dictionary<PlayerID, PlayerSpawnData>>>().To<CampaignStartCmd>();
        injectionBinder.Bind<IMusicMgr>().To<MusicMgr>().ToSingleton();
    }
}
