/// <summary>
/// Camera-effect lists, used as binding names.
/// </summary>
public enum GCamFX {
    UI,
    LIGHT
}
