/*
 * Invokes its serialized UnityEvent once, when the component's Awake runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionOnAwake : MonoBehaviour {
    [SerializeField]
    UnityEvent _onAwake;

    void Awake() {
        _onAwake.Invoke();
    }
}
