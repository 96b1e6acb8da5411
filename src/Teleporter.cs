using UnityEngine;

/// <summary>
/// A teleporter in a room; an event room switches its teleporter on once the room is cleared.
/// </summary>
public class Teleporter : MonoBehaviour {
}
