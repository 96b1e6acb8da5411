/// <summary>
/// One mouse sample for smoothing: the scaled deltas and when they were read.
/// </summary>
public struct MouseValue {
    public float x, y;
    public float timestamp;
}
