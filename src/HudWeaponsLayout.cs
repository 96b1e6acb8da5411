/// <summary>
/// Where the HUD shows the weapons: split to both sides, or both on one side.
/// </summary>
public enum HudWeaponsLayout {
    SPLIT,
    LEFT,
    RIGHT
}
