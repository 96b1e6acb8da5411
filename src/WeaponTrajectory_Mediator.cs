using strange.extensions.mediation.impl;

public class WeaponTrajectory_Mediator : Mediator {
    [Inject]
    public WeaponTrajectory_View view { get; set; }
}
