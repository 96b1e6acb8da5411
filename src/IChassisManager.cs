using UnityEngine;

public interface IChassisManager : IUnlockablesMgr {
    /// <summary>A copy of the chassis prefab listed under key, placed under parent.</summary>
    GameObject Spawn(string key, Vector3 position, Quaternion rotation, Transform parent);
}
