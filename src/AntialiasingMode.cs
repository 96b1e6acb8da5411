/// <summary>
/// Post-process anti-aliasing of the world cameras.
/// </summary>
public enum AntialiasingMode {
    FXAA,
    SMAA
}
