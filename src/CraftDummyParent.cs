using UnityEngine;

/// <summary>
/// Where the workshop shows the dummy of what a blueprint would craft.
/// </summary>
public class CraftDummyParent : MonoBehaviour {
}
