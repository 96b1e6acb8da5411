/// <summary>
/// Input setting keys, used as binding names.
/// </summary>
public enum SInput {
    bAUTOLEVEL,
    bCTRL_INVERT_Y,
    bMAP_ZOOM,
    bMOUSE_INVERT_Y,
    bPAUSE_ALL,
    bPAUSE_PLAYER,
    bPAUSE_SHIP,
    bSMOOTH_MOUSE,
    bSNAP_ROLL,
    bTRACKIR_ENABLED,
    fCTRL_AIM_ACCEL,
    fCTRL_MOVE_ACCEL,
    fMOUSE_ACCEL,
    fMOUSE_SENSITIVITY,
    fSMOOTH_TIME,
    fTARGET_ANGLE,
    sCTRL_LAYOUT
}
