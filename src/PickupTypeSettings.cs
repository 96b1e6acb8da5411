using System;
using UnityEngine;

/// <summary>
/// Designer-set look of one kind of pickup: its colour and its small, medium and large meshes, with
/// the amounts up to which the small and medium ones are used.
/// </summary>
[Serializable]
public class PickupTypeSettings {
    public Color color;
    public float thresholdS;
    public float thresholdM;
    public GameObject meshS;
    public GameObject meshM;
    public GameObject meshL;
}
