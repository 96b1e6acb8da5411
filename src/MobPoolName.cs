/// <summary>
/// The pools that mobs are rolled from, such as the reinforcements a mob calls in.
/// </summary>
public enum MobPoolName {
    LIGHT,
    MEDIUM,
    HEAVY,
    SWARM
}
