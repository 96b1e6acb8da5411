/// <summary>
/// One entry of a manager's prefab table: the prefab's path in Resources and its unlock guid.
/// </summary>
public class PrefabMeta {
    public string path;
    public string guid;
}
