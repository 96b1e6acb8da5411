/*
 * Destroys its own object lifetime seconds after Start runs.
 */
using UnityEngine;

public class KillAfterTime : MonoBehaviour {
    public float lifetime = 1f;

	void Start () {
        Destroy(gameObject, lifetime);
	}	
}
