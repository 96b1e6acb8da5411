/// <summary>
/// Kinds of chassis, each with its own manager.
/// </summary>
public enum ChassisType {
    PLAYER,
    SHIP,
    GROUND,
    TURRET
}
