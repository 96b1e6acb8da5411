using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// The level's way out, a trigger that generation sets in an open exit of the last cluster. The
/// first player to fly into it enters it (EnterPortalSignal), which wins the level.
/// </summary>
public class ExitPortal : View {
    [Inject]
    public EnterPortalSignal enterPortal { get; set; }

    private bool _entered;

    void OnTriggerEnter(Collider c) {
        IPlayer_Mediator player = c.gameObject.GetInterfaceInParent<IPlayer_Mediator>();
        if (player != null && !_entered) {
            _entered = true;
            enterPortal.Dispatch(player);
        }
    }
}
