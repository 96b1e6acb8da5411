/*
 * A strange mediator that receives its ItemHealth_View by injection and does nothing more.
 */
using strange.extensions.mediation.impl;

public class ItemHealth_Mediator : Mediator {
    [Inject]
    public ItemHealth_View view { get; set; }
}
