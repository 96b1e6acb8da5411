/// <summary>
/// Categories of unlockables, each served by its own manager.
/// </summary>
public enum UnlockCat {
    BLUEPRINT,
    PERK,
    TEXT,
    MOB,
    CLASS,
    CAMPAIGN,
    MODULE,
    DATA
}
