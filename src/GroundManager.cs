/// <summary>
/// The ground mobs.
/// </summary>
public class GroundManager : ManagerBase, IChassisManager {
    protected override string SUB_PATH { get { return "Ground"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MOB; } }
}
