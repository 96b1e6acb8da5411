using UnityEngine;

/// <summary>
/// A door key in the level; picking it up opens the doors of its colour.
/// </summary>
public class DoorKey : MonoBehaviour {
    public DoorKeyColour colour;
}
