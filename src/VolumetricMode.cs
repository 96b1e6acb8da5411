/// <summary>
/// Volumetric light shafts: off, a shadowmap built once (STATIC) or every frame (DYNAMIC).
/// </summary>
public enum VolumetricMode {
    OFF,
    STATIC,
    DYNAMIC
}
