/// <summary>
/// A module's view reports which ModuleType it is.
/// </summary>
public interface IModule_View {
    ModuleType moduleType { get; }
}
