/// <summary>
/// How strongly the camera shakes or rolls.
/// </summary>
public enum ScreenShakeSetting {
    NORMAL,
    REDUCED,
    OFF
}
