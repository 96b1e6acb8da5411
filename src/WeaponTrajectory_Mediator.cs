/// <summary>
/// A ModuleWeapon_Mediator given its WeaponTrajectory_View through strange's [Inject] property
/// injection.
/// </summary>
public class WeaponTrajectory_Mediator : ModuleWeapon_Mediator {
    [Inject]
    public WeaponTrajectory_View view { get; set; }
}
