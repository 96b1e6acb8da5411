using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Spawns the module named in the data (a dropped copy's name may end in "(Clone)") into the
/// picker's inventory, the picker being the chassis that holds it. A dropped module's factors are
/// kept. Asked to equip, it is equipped into the data's slot at once.
/// </summary>
public class AddModuleCmd : Command {
    [Inject]
    public IPickerUp picker { get; set; }
    [Inject]
    public ModuleData data { get; set; }
    [Inject]
    public Dictionary<ModuleType, IModuleManager> managers { get; set; }
    [Inject]
    public EquipModuleSignal equipModule { get; set; }
    [Inject]
    public EquipHullSignal equipHull { get; set; }

    public override void Execute() {
        GameObject go = managers[data.mT].Spawn(data.name.Replace("(Clone)", string.Empty));
        IModuleFactors factors = go.GetInterfaceInChildren<IModuleFactors>(true);
        if (data.factors != null && factors != null) {
            factors.factorInfos = data.factors.GetInterface<IModuleFactors>().factorInfos;
        }
        IModule_Mediator module = go.GetInterface<IModule_Mediator>();
        ((IInventory)picker).AddModule(module);
        if (data.equip) {
            (data.mT == ModuleType.HULL ? equipHull : equipModule).Dispatch(module, data.slot, true);
        }
    }
}
