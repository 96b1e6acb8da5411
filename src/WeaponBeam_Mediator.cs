using strange.extensions.mediation.impl;

public class WeaponBeam_Mediator : Mediator {
    [Inject]
    public WeaponBeam_View view { get; set; }
}
