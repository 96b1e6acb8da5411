using UnityEngine;

/// <summary>
/// Something shown on the map, such as a key. Its map marker is its renderers on the Map layer,
/// which stay off until the item is made visible.
/// </summary>
public class MapItem : MonoBehaviour {
    public void MakeVisible() {
        int mapLayer = LayerMask.NameToLayer("Map");
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) {
            if (r.gameObject.layer == mapLayer) {
                r.enabled = true;
            }
        }
    }
}
