/*
 * Invokes the PC awake UnityEvent when Awake runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionOnReduxAwake : MonoBehaviour {
	[SerializeField]
	UnityEvent _onReduxAwake;
	[SerializeField]
	UnityEvent _onPCAwake;

    void Awake() {
		_onPCAwake.Invoke ();
    }
}
