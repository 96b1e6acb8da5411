using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// Plays audio events by path. An empty path, an event left unset on a prefab, plays nothing.
/// </summary>
public static class Sound {
    /// <summary>
    /// A new, stopped instance of the event, or null for an empty path.
    /// </summary>
    public static EventInstance CreateInstance(string path) {
        if (string.IsNullOrEmpty(path)) return null;
        return RuntimeManager.CreateInstance(path);
    }

    public static void PlayOneShot(string path, Vector3 position) {
        if (string.IsNullOrEmpty(path)) return;
        RuntimeManager.PlayOneShot(path, position);
    }

    /// <summary>
    /// Plays the event once where the transform is.
    /// </summary>
    public static void PlayLocal(string path, Transform t) {
        PlayOneShot(path, t.position);
    }
}
