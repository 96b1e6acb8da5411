/// <summary>
/// The rule set a level list is played under; its name picks the mode's world factor table.
/// </summary>
public enum GameMode {
    CAMPAIGN
}
