/// <summary>
/// Stats kept for the players; NONE is no stat.
/// </summary>
public enum StatName {
    NONE,
    ROUNDS_HIT,
    ROUNDS_FIRED
}
