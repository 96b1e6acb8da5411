/// <summary>
/// Projectile speed classes for primary (P_) and secondary (S_) weapons, used as binding names.
/// IGNORE and FROM_INJECTION name no setting: the projectile keeps its own value for them.
/// </summary>
public enum ProjectileSpeed {
    IGNORE,
    FROM_INJECTION,
    P_SLOW,
    P_MED,
    P_FAST,
    S_SLOW,
    S_MED,
    S_FAST
}
