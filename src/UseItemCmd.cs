using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// A used item is spent: it leaves its slot and its inventory and is destroyed.
/// </summary>
public class UseItemCmd : Command {
    [Inject]
    public IModuleItem_Mediator item { get; set; }

    public override void Execute() {
        if (item.inventory != null) {
            item.inventory.RemoveModule(item);
        }
        Object.Destroy(item.transform.gameObject);
    }
}
