using UnityEngine;

public interface IModuleManager : IUnlockablesMgr, IDropSpawner {
    /// <summary>A copy of the module prefab listed under key.</summary>
    GameObject Spawn(string key);
}
