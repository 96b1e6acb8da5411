/// <summary>
/// Implements an interface with no members, so it holds nothing.
/// </summary>
public class ModuleItem_Model : IModuleItem_Model {
}
