/// <summary>
/// The ground mobs.
/// </summary>
public class GroundManager : ManagerBase, IChassisManager {
    protected override string SUB_PATH { get { return "Ground"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MOB; } }
}
