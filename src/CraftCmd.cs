using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Crafting spends the parts, taking them out of the inventory and destroying them, and adds the
/// module the blueprint makes.
/// </summary>
public class CraftCmd : Command {
    [Inject]
    public IInventory inventory { get; set; }
    [Inject]
    public List<IModule_Mediator> parts { get; set; }
    [Inject]
    public IBlueprint blueprint { get; set; }
    [Inject]
    public Dictionary<ModuleType, IModuleManager> managers { get; set; }

    public override void Execute() {
        foreach (IModule_Mediator part in parts) {
            inventory.RemoveModule(part);
            Object.Destroy(part.transform.gameObject);
        }
        GameObject go = managers[blueprint.moduleType].Spawn(blueprint.moduleName);
        inventory.AddModule(go.GetInterface<IModule_Mediator>());
    }
}
