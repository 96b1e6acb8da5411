using strange.extensions.mediation.impl;

public class AIChassis_Mediator : Mediator {
    [Inject]
    public AIChassis_View view { get; set; }
}
