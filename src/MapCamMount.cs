using UnityEngine;

/// <summary>
/// Marks the object under a MapCam that carries the map's camera; MapCam zooms it along its local z.
/// </summary>
public class MapCamMount : MonoBehaviour {
}
