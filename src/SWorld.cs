/// <summary>
/// World setting keys, used as binding names.
/// </summary>
public enum SWorld {
    PROJECTILE_LAYERS,
    fAMMO_DECAY,
    fDROP_FLATNESS,
    fNANITE_DECAY,
    lAUTOAIM_LAYERS,
    lENEMY_AVOID_LAYERS,
    lENEMY_VIS_LAYERS,
    lENV_LAYERS,
    lMAP_CHECK_LAYERS,
    lMAP_VIS_LAYERS,
    lMARKER_ENV_LAYERS,
    lVOLUMETRIC_LAYERS,
    sPLAYER_LAYER,
    sPRJ_TAG,
    sSHIELD_TAG,
    sSHUNT_LAYER
}
