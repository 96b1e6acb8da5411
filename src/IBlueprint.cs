/// <summary>
/// What crafting makes: a module of moduleType, listed under moduleName by its manager.
/// </summary>
public interface IBlueprint {
    ModuleType moduleType { get; }
    string moduleName { get; }
}
