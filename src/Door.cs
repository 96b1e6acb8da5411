using UnityEngine;

/// <summary>
/// A door between two rooms. Its solid colliders block the way while it is shut; a keyed door
/// needs the key of its colour, and a perma-locked door stays shut until permaLock is cleared.
/// </summary>
public class Door : MonoBehaviour {
    public DoorKeyColour keyColour;
    public bool permaLock;

    /// <summary>
    /// Switches the door's solid (non-trigger) colliders; its triggers are left alone.
    /// </summary>
    public void ToggleColliders(bool on) {
        foreach (Collider c in GetComponentsInChildren<Collider>(true)) {
            if (!c.isTrigger) {
                c.enabled = on;
            }
        }
    }

    /// <summary>
    /// Shuts the door and keeps it shut.
    /// </summary>
    public void Lock() {
        permaLock = true;
        ToggleColliders(true);
    }
}
