using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own, or that must outlive its
/// object, on a hidden host object kept across scene loads.
/// </summary>
public static class Coroutiner {
    private static CoroutinerHost _host;

    public static Coroutine StartCoroutine(IEnumerator routine) {
        if (_host == null) {
            GameObject go = new GameObject("Coroutiner");
            go.hideFlags = HideFlags.HideAndDontSave;
            Object.DontDestroyOnLoad(go);
            _host = go.AddComponent<CoroutinerHost>();
        }
        return _host.StartCoroutine(routine);
    }

    public static void StopCoroutine(Coroutine routine) {
        if (_host != null) {
            _host.StopCoroutine(routine);
        }
    }

    private class CoroutinerHost : MonoBehaviour {
    }
}
