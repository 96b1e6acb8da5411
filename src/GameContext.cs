/*
 * Wires this game mode's dependency container: it maps signals to the commands they run, views to
 * mediators, and interfaces to models and managers. Several names are bound to shared manager
 * instances. Bindings made with ToValue(injectionBinder.GetInstance(...)) resolve their target on
 * the spot, so each must follow the binding it resolves, and it then shares that exact instance.
 * The player transform writers, drop spawners, unlockables and chassis managers all reuse objects
 * this way. The module managers are also collected into lists and dictionaries bound by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;
using UnityEngine;

public class GameContext : MainContext
{
    public GameContext(MonoBehaviour contextView) : base(contextView)
    {
    }

    override protected void ModeSpecificBindings()
    {
        // Once unbinds the command after its first dispatch, so the start command runs a single
        // time per context.
        commandBinder.Bind<StartSignal>().To<GameStartCmd>().Once();
        commandBinder.Bind<QuitSignal>().To<QuitCmd>();
        commandBinder.Bind<QuitToMenuSignal>().To<QuitToMenuCmd>();
        commandBinder.Bind<ModeRestartSignal>().To<CampaignRestartCmd>();
        commandBinder.Bind<TogglePixelSignal>().To<TogglePixelCmd>();
        commandBinder.Bind<TogglePosteriseSignal>().To<TogglePosteriseCmd>();
        
        #region MEDIATOR BINDS 
        BindSettingDictionary<PlayerID, IPlayer_Mediator>(null, default(PlayerIDComparer));
        BindSetting<Dictionary<PlayerID, ICameraController>>(null, new Dictionary<PlayerID, ICameraController>(default(PlayerIDComparer)));
        BindSetting<List<ICamFX>>(GCamFX.UI, new List<ICamFX>());
        BindSetting<List<ICamFX>>(GCamFX.LIGHT, new List<ICamFX>());
        // Every DoorKeyColour starts false, so each colour has an entry before any door changes
        // state.
        Dictionary<DoorKeyColour, bool> doorStates = new Dictionary<DoorKeyColour, bool>();
        foreach(DoorKeyColour dkc in Enum.GetValues(typeof(DoorKeyColour)))
        {
            doorStates.Add(dkc, false);
        }
        BindSetting<Dictionary<DoorKeyColour, bool>>(null, doorStates);

        BindSetting<Dictionary<Biome, Color>>(null, null);

        BindJsonModelConverter<IPlayer_Model>();
        BindJsonModelConverter<IAIChassis_Model>();
        BindJsonModelConverter<IWeaponPrimary_Model>();
        BindJsonModelConverter<IWeaponSecondary_Model>();
        BindJsonModelConverter<IShipEngine_Model>();
        BindJsonModelConverter<IModuleHull_Model>();
        BindJsonModelConverter<IModuleItem_Model>();


        // Input
        injectionBinder.Bind<IInput_Model>().To<Input_Model>();
        mediationBinder.Bind<Input_View>().To<Input_Mediator>();
        // With no value or singleton, each injection of the AI reader builds a new AIInput.
        injectionBinder.Bind<IInputReader>().To<AIInput>().ToName(PlayerID.AI);
        // ToValue makes each human reader one shared PlayerInput built with its player's ID;
        // injecting under PlayerID.TWO always gives the one for TWO.
        injectionBinder.Bind<IInputReader>().To<PlayerInput>().ToName(PlayerID.ONE).ToValue(new PlayerInput(PlayerID.ONE));
        injectionBinder.Bind<IInputReader>().To<PlayerInput>().ToName(PlayerID.TWO).ToValue(new PlayerInput(PlayerID.TWO));
        injectionBinder.Bind<IInputReader>().To<PlayerInput>().ToName(PlayerID.THREE).ToValue(new PlayerInput(PlayerID.THREE));
        injectionBinder.Bind<IInputReader>().To<PlayerInput>().ToName(PlayerID.FOUR).ToValue(new PlayerInput(PlayerID.FOUR));

        // Action Queue
        injectionBinder.Bind<IActionQ>().To<ActionQ>();

        // PlayerTransforms
        injectionBinder.Bind<IGPlayerTransforms>().To<GPlayerTransform>().ToName(PlayerID.ONE).ToSingleton();
        // The writer name resolves to the same singleton as the reader, so what is written through
        // IGPlayerTransformsWriter is what readers of that player see; this line must follow the
        // singleton binding above it.
        injectionBinder.Bind<IGPlayerTransformsWriter>().ToName(PlayerID.ONE).ToValue(injectionBinder.GetInstance<IGPlayerTransforms>(PlayerID.ONE));

        injectionBinder.Bind<IGPlayerTransforms>().To<GPlayerTransform>().ToName(PlayerID.TWO).ToSingleton();
        injectionBinder.Bind<IGPlayerTransformsWriter>().ToName(PlayerID.TWO).ToValue(injectionBinder.GetInstance<IGPlayerTransforms>(PlayerID.TWO));

        injectionBinder.Bind<IGPlayerTransforms>().To<GPlayerTransform>().ToName(PlayerID.THREE).ToSingleton();
        injectionBinder.Bind<IGPlayerTransformsWriter>().ToName(PlayerID.THREE).ToValue(injectionBinder.GetInstance<IGPlayerTransforms>(PlayerID.THREE));

        injectionBinder.Bind<IGPlayerTransforms>().To<GPlayerTransform>().ToName(PlayerID.FOUR).ToSingleton();
        injectionBinder.Bind<IGPlayerTransformsWriter>().ToName(PlayerID.FOUR).ToValue(injectionBinder.GetInstance<IGPlayerTransforms>(PlayerID.FOUR));

        // One PlayerManager for the whole context; the PLAYER chassis binding and the CLASS
        // unlockables binding below resolve this same instance.
        injectionBinder.Bind<IPlayerManager>().To<PlayerManager>().ToSingleton();

        // The player manager doubles as the PLAYER chassis manager; it is resolved now, so this
        // line must follow its singleton binding.
        injectionBinder.Bind<IChassisManager>().ToName(ChassisType.PLAYER).ToValue(injectionBinder.GetInstance<IPlayerManager>());

        // Each chassis manager is a singleton under its ChassisType name; the MOB unlockables
        // binding resolves the SHIP one.
        injectionBinder.Bind<IChassisManager>().To<ShipManager>().ToName(ChassisType.SHIP).ToSingleton();
        injectionBinder.Bind<IChassisManager>().To<GroundManager>().ToName(ChassisType.GROUND).ToSingleton();
        injectionBinder.Bind<IChassisManager>().To<TurretManager>().ToName(ChassisType.TURRET).ToSingleton();
        #endregion
        #region Spawn Commands

        commandBinder.Bind<SpawnPlayerSignal>().To<SpawnPlayerCmd>();
        commandBinder.Bind<SpawnMobSignal>().To<SpawnMobCmd>();
        commandBinder.Bind<SerializeModelSignal>().To<SerializeModelCmd>();
        #endregion
        #region Module Crafting & Factors stuff

        // Module Stuff
        injectionBinder.Bind<IModuleFactors>().To<ModuleFactors>();
        // Each module manager is a singleton under its ModuleType. The drop spawner, unlockables,
        // list and dictionary bindings below all resolve these same five instances, so they must
        // come after this block.
        injectionBinder.Bind<IModuleManager>().To<EngineManager>().ToName(ModuleType.ENGINE).ToSingleton();
        injectionBinder.Bind<IModuleManager>().To<HullManager>().ToName(ModuleType.HULL).ToSingleton();
        injectionBinder.Bind<IModuleManager>().To<PrimaryManager>().ToName(ModuleType.PRIMARY).ToSingleton();
        injectionBinder.Bind<IModuleManager>().To<SecondaryManager>().ToName(ModuleType.SECONDARY).ToSingleton();
        injectionBinder.Bind<IModuleManager>().To<ItemManager>().ToName(ModuleType.ITEM).ToSingleton();

        // Drop spawners
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.ENGINE).ToValue(injectionBinder.GetInstance<IModuleManager>(ModuleType.ENGINE));
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.HULL).ToValue(injectionBinder.GetInstance<IModuleManager>(ModuleType.HULL));
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.PRIMARY).ToValue(injectionBinder.GetInstance<IModuleManager>(ModuleType.PRIMARY));
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.SECONDARY).ToValue(injectionBinder.GetInstance<IModuleManager>(ModuleType.SECONDARY));
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.ITEM).ToValue(injectionBinder.GetInstance<IModuleManager>(ModuleType.ITEM));
        injectionBinder.Bind<IDropSpawner>().To<AmmoDropUtil>().ToName(DropPool.DropType.AMMO).ToSingleton();
        // NANITES and HP share the AMMO spawner instance, so the one AmmoDropUtil serves all three
        // drop types.
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.NANITES).ToValue(injectionBinder.GetInstance<IDropSpawner>(DropPool.DropType.AMMO));
        injectionBinder.Bind<IDropSpawner>().ToName(DropPool.DropType.HP).ToValue(injectionBinder.GetInstance<IDropSpawner>(DropPool.DropType.AMMO));

        // DropMgr
        injectionBinder.Bind<IDropMgr>().To<DropMgr>().ToSingleton();

        injectionBinder.Bind<IMobPoolMgr>().To<MobPoolMgr>().ToSingleton();

        // kernel binds
        injectionBinder.Bind<SL0Wrapper>().To<SL0Wrapper>().ToSingleton();

        commandBinder.Bind<AddModuleSignal>().To<AddModuleCmd>();
        commandBinder.Bind<RegisterActorSignal>().To<RegisterActorCmd>();
        commandBinder.Bind<RegisterModuleSignal>().To<RegisterModuleCmd>();
        commandBinder.Bind<RegisterChassisSignal>().To<RegisterChassisCmd>();

        #endregion
        #region Codex
        // GetInstance resolves each manager here, so IBlueprintManager, IPerkMgr, ITextLogMgr and
        // ICampaignUnlockMgr must already be bound when this method runs; MOB shares the SHIP
        // chassis manager and CLASS the player manager.
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.BLUEPRINT).ToValue(injectionBinder.GetInstance<IBlueprintManager>());
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.PERK).ToValue(injectionBinder.GetInstance<IPerkMgr>());
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.TEXT).ToValue(injectionBinder.GetInstance<ITextLogMgr>());
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.MOB).ToValue(injectionBinder.GetInstance<IChassisManager>(ChassisType.SHIP));
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.CLASS).ToValue(injectionBinder.GetInstance<IChassisManager>(ChassisType.PLAYER));
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.CAMPAIGN).ToValue(injectionBinder.GetInstance<ICampaignUnlockMgr>());
        // The list keeps this order, ENGINE, HULL, ITEM, PRIMARY, SECONDARY, for whatever iterates
        // it.
        List<IUnlockablesMgr> unlockableModules = new List<IUnlockablesMgr>()
        {
            injectionBinder.GetInstance<IModuleManager>(ModuleType.ENGINE),
            injectionBinder.GetInstance<IModuleManager>(ModuleType.HULL),
            injectionBinder.GetInstance<IModuleManager>(ModuleType.ITEM),
            injectionBinder.GetInstance<IModuleManager>(ModuleType.PRIMARY),
            injectionBinder.GetInstance<IModuleManager>(ModuleType.SECONDARY)
        };
        // Keyed by ModuleType, holding the same instances as the list.
        Dictionary<ModuleType, IModuleManager> moduleManagers = new Dictionary<ModuleType, IModuleManager>()
        {
            {ModuleType.ENGINE, injectionBinder.GetInstance<IModuleManager>(ModuleType.ENGINE)},
            {ModuleType.HULL, injectionBinder.GetInstance<IModuleManager>(ModuleType.HULL)},
            {ModuleType.ITEM, injectionBinder.GetInstance<IModuleManager>(ModuleType.ITEM)},
            {ModuleType.PRIMARY, injectionBinder.GetInstance<IModuleManager>(ModuleType.PRIMARY)},
            {ModuleType.SECONDARY, injectionBinder.GetInstance<IModuleManager>(ModuleType.SECONDARY)}
        };

        // The list and the dictionary are bound under each element type that is injected; a list
        // or dictionary of one type is not one of the other, so each type gets its own copy of the
        // same managers.
        injectionBinder.Bind<List<IUnlockablesMgr>>().ToName(UnlockCat.MODULE).ToValue(unlockableModules);
        injectionBinder.Bind<List<IModuleManager>>().ToValue(unlockableModules.ConvertAll(m => (IModuleManager)m));
        injectionBinder.Bind<Dictionary<ModuleType, IUnlockablesMgr>>().ToValue(moduleManagers.ToDictionary(p => p.Key, p => (IUnlockablesMgr)p.Value));
        injectionBinder.Bind<Dictionary<ModuleType, IModuleManager>>().ToValue(moduleManagers);

        // Resolved immediately like the others, so ICodexMgr must already be bound.
        injectionBinder.Bind<IUnlockablesMgr>().ToName(UnlockCat.DATA).ToValue(injectionBinder.GetInstance<ICodexMgr>());
        #endregion
        #region Engine
        mediationBinder.Bind<ShipEngine_View>().To<ShipEngine_Mediator>();
        injectionBinder.Bind<IShipEngine_Model>().To<ShipEngine_Model>();
        // One FlightModel is shared by every engine, while each injection of the engine model gets
        // a new ShipEngine_Model.
        injectionBinder.Bind<IFlightModel>().To<FlightModel>().ToSingleton();
        #endregion
        #region Modules
        mediationBinder.Bind<ModuleHull_View>().To<ModuleHull_Mediator>();
        injectionBinder.Bind<IModuleHull_Model>().To<ModuleHull_Model>();

        mediationBinder.Bind<WeaponPrimary_View>().To<WeaponPrimary_Mediator>();
        injectionBinder.Bind<IWeaponPrimary_Model>().To<WeaponPrimary_Model>();

        mediationBinder.Bind<WeaponSecondary_View>().To<WeaponSecondary_Mediator>();
        injectionBinder.Bind<IWeaponSecondary_Model>().To<WeaponSecondary_Model>();

        mediationBinder.Bind<ModuleItem_View>().To<ModuleItem_Mediator>();
        injectionBinder.Bind<IModuleItem_Model>().To<ModuleItem_Model>();

        // These three views get mediators but no model binding here.
        mediationBinder.Bind<WeaponBeam_View>().To<WeaponBeam_Mediator>();
        mediationBinder.Bind<WeaponTrajectory_View>().To<WeaponTrajectory_Mediator>();
        mediationBinder.Bind<ItemHealth_View>().To<ItemHealth_Mediator>();
        #endregion
        #region Chassis
        mediationBinder.Bind<AIChassis_View>().To<AIChassis_Mediator>();
        injectionBinder.Bind<IAIChassis_Model>().To<AIChassis_Model>();

        mediationBinder.Bind<Player_View>().To<Player_Mediator>();
        injectionBinder.Bind<IPlayer_Model>().To<Player_Model>();
        #endregion
        #region Player Progression

        // Pooled reuses command instances from a pool across dispatches instead of building a new
        // one each time.
        commandBinder.Bind<EquipModuleSignal>().To<EquipModuleCmd>().Pooled();
        commandBinder.Bind<EquipHullSignal>().To<EquipHullCmd>().Pooled();
        // Without Pooled, each dispatch builds a fresh UseItemCmd.
        commandBinder.Bind<UseItemSignal>().To<UseItemCmd>();
        commandBinder.Bind<CraftSignal>().To<CraftCmd>().Pooled();
        commandBinder.Bind<CraftDummySignal>().To<CraftDummyCmd>().Pooled();
        commandBinder.Bind<AddPerkSignal>().To<AddPerkCmd>().Pooled();
        
        // Each value of PlayerID gets its own named MenuToggleSignal singleton, so a toggle
        // dispatched for one player reaches only listeners injected under that player's name.
        foreach(PlayerID player in Tools.EnumValues<PlayerID>())
            injectionBinder.Bind<MenuToggleSignal>().ToName(player).ToSingleton();

        commandBinder.Bind<SavePlayerSignal>().To<SavePlayerCmd>();
        commandBinder.Bind<PopulateChassisSignal>().To<PopulateChassisCmd>();
        #endregion
        #region Campaign
        // The campaign manager fills the level-manager role for this mode.
        injectionBinder.Bind<ILevelMgr>().To<CampaignMgr>().ToSingleton();
        commandBinder.Bind<NextLevelSignal>().To<CampaignNextLevelCmd>();

        injectionBinder.Bind<ITutorialMgr>().To<TutorialMgrCmp>().ToSingleton();
        commandBinder.Bind<FadeShakeSignal>().To<FadeShakeCmd>();

        commandBinder.Bind<OnPlayerStartSignal>().To<OnPlayerStartCmpCmd>();
        // Player death goes through the campaign's handler in this context.
        commandBinder.Bind<KillPlayerSignal>().To<CampaignPlayerDieCmd>();                

        commandBinder.Bind<GameEndingSignal>().To<GameEndingCmd>();

        commandBinder.Bind<LoadLevelSignal>().To<LoadLevelCmd>();
        commandBinder.Bind<FadeSignal>().To<FadeSceneCmd>();
        commandBinder.Bind<LoadScreenSignal>().To<LoadScreenCmd>();
        commandBinder.Bind<WinLevelSignal>().To<CampaignWinLevelCmd>();
        #endregion

        commandBinder.Bind<EnterPortalSignal>().To<EnterPortalCmd>();
        commandBinder.Bind<TeleportSignal>().To<TeleportCmd>();

        // Called last, with every binding above already in place.
        SpawnUtil.Inject(injectionBinder);
    }

    /// <summary>
    /// Resolving the singleton here builds it at context start and not on first use.
    /// </summary>
    override protected void EagerInstantiation()
    {
        // The base eager instances are built before the wrapper.
        base.EagerInstantiation();
        injectionBinder.GetInstance<SL0Wrapper>();
    }
}
