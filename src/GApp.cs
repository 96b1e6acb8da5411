/// <summary>
/// Application-wide setting keys, used as binding names.
/// </summary>
public enum GApp {
    bQUITTING,
    tCONTEXT_PARENT,
    bVR_PRESENT,
    bFORCE_VR
}
