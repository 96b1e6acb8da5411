/// <summary>
/// How many lights the game shows; projectiles keep their lights only at FULL.
/// </summary>
public enum LightMode {
    FULL,
    LOW
}
