/// <summary>
/// The primary weapon modules.
/// </summary>
public class PrimaryManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Primaries"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
