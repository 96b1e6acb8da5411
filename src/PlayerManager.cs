/// <summary>
/// The player ships (classes) that can be chosen.
/// </summary>
public class PlayerManager : ManagerBase, IPlayerManager {
    protected override string SUB_PATH { get { return "Players"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.CLASS; } }
}
