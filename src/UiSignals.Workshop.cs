/*
 * Workshop signals: adding module data for a picker, populating a player's chassis from saved
 * modules, equipping modules or hulls, using items, inventory updates and module registration.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

public class AddModuleSignal : Signal<IPickerUp, ModuleData>{}
public class PopulateChassisSignal : Signal<IPlayer_Mediator, Dictionary<string, Dictionary<int, SavedModule>>, List<string>> {}
public class EquipModuleSignal : Signal<IModule_Mediator, int, bool> {}
/// <summary>
/// Shares its base's payload but is a distinct type, so it can be bound separately.
/// </summary>
public class EquipHullSignal : EquipModuleSignal {}
public class UseItemSignal : Signal<IModuleItem_Mediator>{}
public class UpdateInventorySignal : Signal<IInventory, ModuleType, Dictionary<ModuleType, System.Collections.ObjectModel.ReadOnlyCollection<IModule_Mediator>>, bool>{}
public class InventorySignal : Signal<IModule_Mediator, bool>{}
public class ModuleRegisteredSignal : Signal<IModule_Mediator>{}
