/// <summary>
/// World factors that difficulty and perks scale, used as binding names.
/// </summary>
public enum WorldFactor {
    AMMO_DECAY,
    ENEMY_KNOCKBACK,
    NANITE_DECAY,
    NANOCART_COST,
    SPAWN_FLATNESS_SCALE
}
