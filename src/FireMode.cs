/// <summary>
/// A weapon's fire modes, switched by the player.
/// </summary>
public enum FireMode {
    NORMAL,
    ALT
}
