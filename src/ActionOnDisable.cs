/*
 * Invokes one UnityEvent on disable, or on enable instead when the flag is set, never both.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionOnDisable : MonoBehaviour {
	[Tooltip("If true, do actions OnEnable INSTEAD of OnDisable")]
	[SerializeField]
	bool _onEnable;
    [SerializeField]
    UnityEvent _onDisable;

    void OnEnable() {
		if (_onEnable) {
			_onDisable.Invoke ();
		}
    }

    void OnDisable() {
		if (!_onEnable) {
			_onDisable.Invoke ();
		}
    }
}
