using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Unlockables;

/// <summary>
/// Base of the unlockable managers. The prefab table of SUB_PATH is the JSON data file
/// Data/Prefabs/SUB_PATH in Resources, an object mapping each key to its PrefabMeta; it is read on
/// first use.
/// </summary>
public abstract class ManagerBase {

    private const string PREFABS_PATH = "Data/Prefabs/";

    protected abstract string SUB_PATH { get; }
    protected virtual string ACTORS_PATH { get { return string.Empty; } }
    protected abstract UnlockCat _unlockCategory { get; }

    private Dictionary<string, PrefabMeta> _prefabs;
    protected Dictionary<string, PrefabMeta> prefabs {
        get {
            if(_prefabs == null)
                _prefabs = JsonConvert.DeserializeFile<Dictionary<string, PrefabMeta>>(Resources.Load(PREFABS_PATH + SUB_PATH) as TextAsset);
            return _prefabs;
        }
    }

    /// <summary>
    /// The table's entries in its order.
    /// </summary>
    public ReadOnlyCollection<IUnlockable> unlockables {
        get { return prefabs.Values.Cast<IUnlockable>().ToList().AsReadOnly(); }
    }

    /// <summary>
    /// A copy of the prefab listed under key, placed under parent.
    /// </summary>
    public GameObject Spawn(string key, Vector3 position, Quaternion rotation, Transform parent) {
        return Object.Instantiate(Resources.Load<GameObject>(prefabs[key].path), position, rotation, parent);
    }

    /// <summary>
    /// A copy of the prefab listed under key, as the prefab places it.
    /// </summary>
    public GameObject Spawn(string key) {
        return Object.Instantiate(Resources.Load<GameObject>(prefabs[key].path));
    }
}
