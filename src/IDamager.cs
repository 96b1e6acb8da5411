/// <summary>
/// A source of damage (a projectile, a damage zone) as the damaged side sees it: who owns it, how
/// much one hit deals, and the chance and range of time that a hit stuns for.
/// </summary>
public interface IDamager : IDamagerBase {
    PlayerID playerID { get; }
    float damage { get; }
    float stunChance { get; }
    float stunTimeMin { get; }
    float stunTimeMax { get; }
}
