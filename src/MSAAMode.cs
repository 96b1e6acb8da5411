/// <summary>
/// Hardware multisampling of the GUI; each value is its sample count, as QualitySettings.antiAliasing takes it.
/// </summary>
public enum MSAAMode {
    X1 = 1,
    X2 = 2,
    X8 = 8
}
