/*
 * Invokes a UnityEvent when anything enters the trigger; with the once flag it disables its
 * collider first.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class ActionOnTrigger : MonoBehaviour {
    [SerializeField]
    bool _once;
    [SerializeField]
    UnityEvent _onTrigger;

    void OnTriggerEnter() {
        if (_once) {
            GetComponent<Collider>().enabled = false;
        }
        _onTrigger.Invoke();
    }
}
