/// <summary>
/// Module stats that perks scale on a chassis: a weapon's damage a shot and the ammo a shot costs.
/// </summary>
public enum ModuleFactor {
    DAMAGE,
    AMMO_COST
}
