// Stand-in for the natural bloom and dirty lens image-effect asset (outside code, not served by any
// registry): keeps its settings; nothing is drawn.
using UnityEngine;

public class SENaturalBloomAndDirtyLens : MonoBehaviour {
    public float bloomIntensity;
    public float lensDirtIntensity;
}
