using UnityEngine;

/// <summary>
/// A chest in a room; a room lists its chests when first entered.
/// </summary>
public class LootBox : MonoBehaviour {
}
