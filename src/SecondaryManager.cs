/// <summary>
/// The secondary weapon modules.
/// </summary>
public class SecondaryManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Secondaries"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
