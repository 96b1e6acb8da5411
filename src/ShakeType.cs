/// <summary>
/// The kind of screen shake: the rumble of the world around the player, or a blast.
/// </summary>
public enum ShakeType {
    WORLD,
    EXPLODE
}
