using UnityEngine;

/// <summary>
/// Finds the scene's objects by name.
/// </summary>
public static class GO {
    /// <summary>
    /// The first active object of that name, or null.
    /// </summary>
    public static GameObject Find(string name) {
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>()) {
            if (go.name == name) {
                return go;
            }
        }
        return null;
    }
}
