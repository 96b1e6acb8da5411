using System.Linq;
using strange.extensions.command.impl;

/// <summary>
/// Equips a module of its inventory into a slot, or with equip false takes it off. Slot -1 means
/// the lowest free slot; a hull or engine has only slot 0. A module already in that slot goes back
/// to being carried. Equipped modules are active on the chassis, carried ones inactive.
/// </summary>
public class EquipModuleCmd : Command {
    [Inject]
    public IModule_Mediator module { get; set; }
    [Inject]
    public int slot { get; set; }
    [Inject]
    public bool equip { get; set; }

    public override void Execute() {
        if (!equip) {
            Stow(module);
            return;
        }
        var others = module.inventory.modules[module.moduleType].Where(m => m != module).ToList();
        int s = slot;
        if (module.moduleType == ModuleType.HULL || module.moduleType == ModuleType.ENGINE) {
            s = 0;
        } else if (s < 0) {
            for (s = 0; others.Any(m => m.currentSlot == s); s++) { }
        }
        foreach (IModule_Mediator m in others.Where(m => m.currentSlot == s)) {
            Stow(m);
        }
        module.currentSlot = s;
        module.transform.gameObject.SetActive(true);
    }

    private static void Stow(IModule_Mediator m) {
        m.currentSlot = -1;
        m.transform.gameObject.SetActive(false);
    }
}
