/// <summary>
/// One local player's control preferences.
/// </summary>
public interface IPlayerCtrlMgr {
}
