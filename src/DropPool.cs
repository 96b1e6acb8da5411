/// <summary>
/// Holds the kinds of drop; each kind has its own spawner.
/// </summary>
public static class DropPool {
    public enum DropType {
        ENGINE,
        HULL,
        PRIMARY,
        SECONDARY,
        ITEM,
        AMMO,
        NANITES,
        HP
    }
}
