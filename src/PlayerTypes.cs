/// <summary>
/// The player values that mean no player, as a mob's last attacker.
/// </summary>
public static class PlayerTypes {
    public const PlayerID NONE = PlayerID.NONE;
}
