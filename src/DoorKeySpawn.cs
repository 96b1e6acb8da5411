using UnityEngine;

/// <summary>
/// Where a room holds a door key; key is the key object, under a parent that carries its map item.
/// </summary>
public class DoorKeySpawn : MonoBehaviour {
    public GameObject key;
}
