/// <summary>
/// The primary weapon modules.
/// </summary>
public class PrimaryManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Primaries"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
