/// <summary>
/// Base of the weapon module mediators, answering from the weapon's view.
/// </summary>
public abstract class ModuleWeapon_Mediator : Module_Mediator, IModuleWeapon_Mediator {
    private ModuleWeapon_View weaponView { get { return GetComponent<ModuleWeapon_View>(); } }

    public AmmoType ammoType { get { return weaponView.ammoType; } }
    public float ammoCostFactor { get { return weaponView.ammoCostFactor; } }

    public AmmoData GetAmmoData(float charge) {
        AmmoData data = new AmmoData();
        data.ammoSpec[ammoType] = Factored(ModuleFactor.AMMO_COST, weaponView.ammoCost) * charge;
        return data;
    }
}
