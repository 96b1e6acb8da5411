/// <summary>
/// Ammo kinds; NUM, the count, stands for every kind at once.
/// </summary>
public enum AmmoType {
    NONE,
    BULLET,
    ENERGY,
    ADVANCED,
    MISSILE,
    DART,
    NANITES,
    PLASMA,
    NUM
}
