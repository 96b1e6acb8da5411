/*
 * Strange signals for crafting: hardpoint setup with an inventory, crafting into an inventory or
 * dummy parent from module lists and a blueprint, and craftable updates.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

public class SetupHardpointsSignal : Signal<IHardpointController, IInventory> { }

public class CraftSignal : Signal<IInventory, List<IModule_Mediator>, IBlueprint> { }

public class CraftDummySignal : Signal<CraftDummyParent, List<IModule_Mediator>, IBlueprint> { }

public class UpdateCraftablesSignal : Signal<Dictionary<IBlueprint, List<List<IModule_Mediator>>>, bool> { }
