/// <summary>
/// The item modules.
/// </summary>
public class ItemManager : ManagerBase, IModuleManager {
    protected override string SUB_PATH { get { return "Items"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.MODULE; } }
}
