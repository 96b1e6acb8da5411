/// <summary>
/// NONE is the default; ONE to FOUR are the local players (input player index + 1).
/// </summary>
public enum PlayerID {
    NONE,
    ONE,
    TWO,
    THREE,
    FOUR,
    AI
}
