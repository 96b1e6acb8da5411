using strange.extensions.mediation.impl;

public class ShipEngine_Mediator : Mediator {
    [Inject]
    public ShipEngine_View view { get; set; }
}
