using UnityEngine;

/// <summary>
/// One stage of a camera fade: from start to end colour over time seconds (a negative time applies
/// the end at once), on the layers flagged. A pause stage only waits its time.
/// </summary>
public class FadeStage {
    public Color start, end;
    public float time;
    public bool pause;
    public bool camWorld, camMap, camGui, camTop;

    public FadeStage(Color start, Color end, float time, bool camWorld, bool camMap, bool camGui, bool camTop) {
        this.start = start;
        this.end = end;
        this.time = time;
        this.camWorld = camWorld;
        this.camMap = camMap;
        this.camGui = camGui;
        this.camTop = camTop;
    }
}
