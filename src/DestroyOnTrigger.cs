/*
 * On any trigger entry, destroys the assigned object, or this object when none is assigned or the
 * assigned one is already destroyed.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour {
    [SerializeField]
    GameObject toDestroy;
    void OnTriggerEnter(Collider col) {
        if (toDestroy) {
            Destroy(toDestroy);
        } else {
            Destroy(gameObject);
        }
    }
}
