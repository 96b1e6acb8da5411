/*
 * Invokes a serialized UnityEvent once a delay has passed, started on each enable when flagged, or
 * through Begin.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class ActionAfterDelay : MonoBehaviour {
    [SerializeField]
    bool _beginOnStart;
    [SerializeField]
    UnityEvent _action;
    [SerializeField]
    float _delay = 1f;

    void OnEnable() {
        if (_beginOnStart) {
            Begin();
        }
    }

    /// <summary>
    /// A positive delay replaces the stored one for later calls too. Each call starts its own
    /// coroutine, so two calls invoke the event twice.
    /// </summary>
    public void Begin(float delay = -1) {
        if (delay > 0) {
            _delay = delay;
        }
        StartCoroutine(Delay());
    }

    IEnumerator Delay() {
        yield return new WaitForSeconds(_delay);
        _action.Invoke();
    }
}
