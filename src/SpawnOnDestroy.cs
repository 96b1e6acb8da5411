using UnityEngine;

/// <summary>
/// Leaves a copy of clone where this object is when it is destroyed, such as a projectile's impact
/// effect.
/// </summary>
public class SpawnOnDestroy : MonoBehaviour {
    public GameObject clone;

    void OnDestroy() {
        Instantiate(clone, transform.position, transform.rotation);
    }
}
