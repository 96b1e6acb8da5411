/// <summary>
/// The flying mobs.
/// </summary>
public class ShipManager : ManagerBase, IChassisManager {
    protected override string SUB_PATH { get { return "Ships"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MOB; } }
}
