/// <summary>
/// A ModuleWeapon_View whose only override makes moduleType always return ModuleType.SECONDARY.
/// </summary>
public class WeaponSecondary_View : ModuleWeapon_View {
    public override ModuleType moduleType { get { return ModuleType.SECONDARY; } }
}
