/// <summary>
/// The flying mobs.
/// </summary>
public class ShipManager : ManagerBase, IChassisManager {
    protected override string SUB_PATH { get { return "Ships"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MOB; } }
}
