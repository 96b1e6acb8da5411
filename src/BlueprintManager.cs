/// <summary>
/// The crafting blueprints.
/// </summary>
public class BlueprintManager : ManagerBase, IBlueprintManager {
    protected override string SUB_PATH { get { return "Blueprints"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.BLUEPRINT; } }

    public IBlueprint GetBlueprint(string key) {
        // Loads the Blueprint at the path recorded under key in prefabs; Resources.Load gives null
        // when no Blueprint is at that path.
        return UnityEngine.Resources.Load<Blueprint>(prefabs[key].path);
    }
}
