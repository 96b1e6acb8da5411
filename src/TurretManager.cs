/// <summary>
/// The turret mobs.
/// </summary>
public class TurretManager : ManagerBase, IChassisManager {
    protected override string SUB_PATH { get { return "Turrets"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MOB; } }
}
