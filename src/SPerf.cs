/// <summary>
/// Performance and graphics setting keys, used as binding names.
/// </summary>
public enum SPerf {
    bBLOOM,
    bLOW_QUALITY_VOLUMETRICS,
    bVERTEX_LIT,
    eANTIALIASING,
    eLIGHTMODE,
    eVOLUMETRIC,
    fAI_RATE,
    fDRAW_DISTANCE,
    fFOV
}
