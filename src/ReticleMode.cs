/// <summary>
/// How the aiming reticle is shown in VR.
/// </summary>
public enum ReticleMode {
    NORMAL,
    SMALL,
    HIDDEN
}
