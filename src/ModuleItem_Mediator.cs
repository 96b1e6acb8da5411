/*
 * A module mediator that receives its ModuleItem_View by injection.
 */
using strange.extensions.mediation.impl;

public class ModuleItem_Mediator : Module_Mediator, IModuleItem_Mediator {
    [Inject]
    public ModuleItem_View view { get; set; }
}
