/// <summary>
/// A primary weapon that fires a beam (a PrjBeam_View) for as long as fire is held.
/// </summary>
public class WeaponBeam_View : ModuleWeapon_View {
    public override ModuleType moduleType { get { return ModuleType.PRIMARY; } }
}
