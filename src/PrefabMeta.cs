using Unlockables;

/// <summary>
/// One entry of a manager's prefab table: the prefab's path in Resources and its unlock guid.
/// </summary>
public class PrefabMeta : IUnlockable {
    public string path;
    public string guid;

    string IUnlockable.guid { get { return guid; } }
}
