/// <summary>
/// A source of damage (a projectile, a damage zone) as the damaged side sees it: who owns it and
/// how much one hit deals.
/// </summary>
public interface IDamager : IDamagerBase {
    PlayerID playerID { get; }
    float damage { get; }
}
