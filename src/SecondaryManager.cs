/// <summary>
/// The secondary weapon modules.
/// </summary>
public class SecondaryManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Secondaries"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
