/*
 * A ModuleWeapon_Mediator whose view property strange's injector fills with a
 * WeaponSecondary_View.
 */
using strange.extensions.mediation.impl;

public class WeaponSecondary_Mediator : ModuleWeapon_Mediator {
    [Inject]
    public WeaponSecondary_View view { get; set; }
}
