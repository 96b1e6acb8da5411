/// <summary>
/// A secondary weapon; its projectile prefab sets the path its shots fly.
/// </summary>
public class WeaponTrajectory_View : ModuleWeapon_View {
    public override ModuleType moduleType { get { return ModuleType.SECONDARY; } }
}
