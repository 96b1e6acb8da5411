/// <summary>
/// Thrust per local axis, each in -1..1, with the frame's time step.
/// </summary>
public struct InputThrust {
    public float x, y, z;
    public float dT;
}
