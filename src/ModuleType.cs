/// <summary>
/// Kinds of module a chassis carries; NONE for no module.
/// </summary>
public enum ModuleType {
    NONE,
    ENGINE,
    HULL,
    PRIMARY,
    SECONDARY,
    ITEM
}
