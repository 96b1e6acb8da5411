/// <summary>
/// One local player's control preferences; bound once for each local player.
/// </summary>
public class PlayerCtrlMgr : IPlayerCtrlMgr {
}
