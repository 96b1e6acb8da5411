/// <summary>
/// The mediator of a weapon module, as the projectiles it fires see it.
/// </summary>
public interface IModuleWeapon_Mediator : IModule_Mediator {
    AmmoType ammoType { get; }
    /// <summary>Scales the ammo each shot costs.</summary>
    float ammoCostFactor { get; }
    /// <summary>The ammo a shot costs, by type, scaled by its AMMO_COST factors and by charge.</summary>
    AmmoData GetAmmoData(float charge);
}
