using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Shows what the blueprint would make: its module replaces the dummy under the parent.
/// </summary>
public class CraftDummyCmd : Command {
    [Inject]
    public CraftDummyParent parent { get; set; }
    [Inject]
    public IBlueprint blueprint { get; set; }
    [Inject]
    public Dictionary<ModuleType, IModuleManager> managers { get; set; }

    public override void Execute() {
        foreach (Transform old in parent.transform) {
            Object.Destroy(old.gameObject);
        }
        GameObject dummy = managers[blueprint.moduleType].Spawn(blueprint.moduleName);
        dummy.transform.SetParent(parent.transform, false);
    }
}
