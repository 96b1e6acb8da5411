/*
 * At Start, spawns one random listed prefab as a child, keeping its local transform.
 */
using UnityEngine;

public class FluxDriveMeshPicker : MonoBehaviour {
    [SerializeField]
    GameObject[] _parts;
	
	void Start () {
        var go = Instantiate(_parts[Random.Range(0, _parts.Length)]);
        go.transform.SetParent(transform, false);
	}
}
