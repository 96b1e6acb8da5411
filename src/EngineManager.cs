/// <summary>
/// The engine modules.
/// </summary>
public class EngineManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Engines"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
