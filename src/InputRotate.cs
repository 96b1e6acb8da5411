/// <summary>
/// Turn rates per axis with the frame's time step.
/// </summary>
public struct InputRotate {
    public float pitch, yaw, roll;
    public float dT;
}
