using strange.extensions.mediation.impl;

public class ModuleHull_Mediator : Mediator {
    [Inject]
    public ModuleHull_View view { get; set; }
}
