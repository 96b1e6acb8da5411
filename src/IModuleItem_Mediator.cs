/// <summary>
/// Adds no members of its own to IModule_Mediator.
/// </summary>
public interface IModuleItem_Mediator : IModule_Mediator {
}
