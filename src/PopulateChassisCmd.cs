using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Fills a player's chassis as it was saved: each saved module is made by its manager with its
/// factors and carried, or equipped into its slot, in the saved order; then each perk is added.
/// </summary>
public class PopulateChassisCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject]
    public Dictionary<string, Dictionary<int, SavedModule>> modules { get; set; }
    [Inject]
    public List<string> perks { get; set; }
    [Inject]
    public Dictionary<ModuleType, IModuleManager> managers { get; set; }
    [Inject]
    public EquipModuleSignal equipModule { get; set; }
    [Inject]
    public EquipHullSignal equipHull { get; set; }
    [Inject]
    public AddPerkSignal addPerk { get; set; }

    public override void Execute() {
        foreach (var type in modules) {
            ModuleType mT = (ModuleType)Enum.Parse(typeof(ModuleType), type.Key);
            foreach (SavedModule saved in type.Value.OrderBy(m => m.Key).Select(m => m.Value)) {
                GameObject go = managers[mT].Spawn(saved.name);
                go.GetInterfaceInChildren<IModuleFactors>(true).factorInfos = saved.factors;
                IModule_Mediator module = go.GetInterface<IModule_Mediator>();
                ((IInventory)player).AddModule(module);
                if (saved.slot > -1) {
                    (mT == ModuleType.HULL ? equipHull : equipModule).Dispatch(module, saved.slot, true);
                }
            }
        }
        foreach (string perk in perks) {
            addPerk.Dispatch(perk, player);
        }
    }
}
