/// <summary>
/// A part that must be set up before anything uses it, even while its object is inactive and has
/// not woken; the camera controller calls ForceInit on those under it when it wakes.
/// </summary>
public interface IForceInit {
    void ForceInit();
}
