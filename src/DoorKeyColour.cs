/// <summary>
/// Door key colours; NONE for an unlocked door.
/// </summary>
public enum DoorKeyColour {
    NONE,
    RED,
    BLUE,
    GREEN,
    YELLOW
}
