/// <summary>
/// A source of damage (a projectile, a damage zone) as the damaged side sees it.
/// </summary>
public interface IDamager : IDamagerBase {
}
