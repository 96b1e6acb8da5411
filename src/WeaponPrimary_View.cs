/// <summary>
/// A ModuleWeapon_View that overrides only moduleType, always answering ModuleType.PRIMARY.
/// </summary>
public class WeaponPrimary_View : ModuleWeapon_View {
    public override ModuleType moduleType { get { return ModuleType.PRIMARY; } }
}
