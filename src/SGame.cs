/// <summary>
/// Game preference setting keys, used as binding names.
/// </summary>
public enum SGame {
    bTUTORIAL,
    bVR_TIPS,
    eSCREEN_SHAKE,
    eVR_CAM_ROLL,
    eVR_TUNNELLING
}
