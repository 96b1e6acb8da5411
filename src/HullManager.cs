/// <summary>
/// The hull modules.
/// </summary>
public class HullManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Hulls"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
