/// <summary>
/// Categories a stat is broken down by, each keyed by a tag such as the weapon's or enemy's name;
/// NONE is no category.
/// </summary>
public enum StatCat {
    NONE,
    WEAPON,
    ENEMY
}
