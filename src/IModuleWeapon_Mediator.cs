/// <summary>
/// The mediator of a weapon module, as the projectiles it fires see it.
/// </summary>
public interface IModuleWeapon_Mediator : IModule_Mediator {
}
