/// <summary>
/// When the VR view is narrowed for comfort.
/// </summary>
public enum TunnellingMode {
    OFF,
    TURNING,
    ALWAYS
}
