/*
 * Activates one child at Start: the forced index when it is in range, otherwise a random child.
 */
using UnityEngine;

public class DioramaChooser : MonoBehaviour {
    public int forceIndex = -1;

	void Start() {
        if (forceIndex >= 0 && forceIndex < transform.childCount) {
            transform.GetChild(forceIndex).gameObject.SetActive(true);
        } else {
            // Integer Random.Range excludes the upper bound, so with 4 children it picks 0 to 3.
            int childIndex = Random.Range(0, transform.childCount);
            transform.GetChild(childIndex).gameObject.SetActive(true);
        }
	}	
}
