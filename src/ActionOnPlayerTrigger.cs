/*
 * Invokes a UnityEvent when a collider whose object or parents give an IPlayer_Mediator enters the
 * trigger.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class ActionOnPlayerTrigger : MonoBehaviour {
    [SerializeField]
    UnityEvent _onTrigger;
    [SerializeField]
    bool _oneShot = true;

    void OnTriggerEnter(Collider c) {
        IPlayer_Mediator player = c.gameObject.GetInterfaceInParent<IPlayer_Mediator>();
        if (player != null) {
            _onTrigger.Invoke();
            // One-shot mode disables this collider after the event, so later entries raise no
            // further trigger calls.
            if (_oneShot) {
                GetComponent<Collider>().enabled = false;
            }
        }
    }
}
