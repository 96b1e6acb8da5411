/// <summary>
/// Implements an interface with no members, so it holds nothing.
/// </summary>
public class ModuleHull_Model : IModuleHull_Model {
}
