using UnityEngine;

/// <summary>
/// A blueprint prefab's part: the module it crafts.
/// </summary>
public class Blueprint : MonoBehaviour, IBlueprint {
    [SerializeField] ModuleType _moduleType;
    [SerializeField] string _moduleName;

    public ModuleType moduleType { get { return _moduleType; } }
    public string moduleName { get { return _moduleName; } }
}
