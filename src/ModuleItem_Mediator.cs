using strange.extensions.mediation.impl;

public class ModuleItem_Mediator : Mediator {
    [Inject]
    public ModuleItem_View view { get; set; }
}
