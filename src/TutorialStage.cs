/// <summary>
/// Control groups that the tutorial unlocks one by one.
/// </summary>
public enum TutorialStage {
    ENGINE,
    BOOST,
    WEAPONS,
    INVENTORY,
    MAP
}
