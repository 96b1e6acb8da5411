/*
 * A module mediator that receives its ModuleHull_View by injection.
 */
using strange.extensions.mediation.impl;

public class ModuleHull_Mediator : Module_Mediator {
    [Inject]
    public ModuleHull_View view { get; set; }
}
