using strange.extensions.mediation.impl;

public class ShipEngine_Mediator : Module_Mediator {
    [Inject]
    public ShipEngine_View view { get; set; }
}
