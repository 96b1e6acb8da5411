public interface IBlueprintManager : IUnlockablesMgr {
    /// <summary>The blueprint of the prefab listed under key.</summary>
    IBlueprint GetBlueprint(string key);
}
