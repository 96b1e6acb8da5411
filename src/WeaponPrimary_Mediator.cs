/*
 * A ModuleWeapon_Mediator whose view property strange's injector fills with a WeaponPrimary_View.
 */
using strange.extensions.mediation.impl;

public class WeaponPrimary_Mediator : ModuleWeapon_Mediator {
    [Inject]
    public WeaponPrimary_View view { get; set; }
}
