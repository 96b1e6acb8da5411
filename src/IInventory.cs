using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// A chassis' modules, equipped (currentSlot above -1) or carried, by module type.
/// </summary>
public interface IInventory {
    Dictionary<ModuleType, ReadOnlyCollection<IModule_Mediator>> modules { get; }
    void AddModule(IModule_Mediator module);
    void RemoveModule(IModule_Mediator module);
}
