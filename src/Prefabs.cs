using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes copies of the prefabs under Resources/Prefabs by name; each prefab is loaded once.
/// </summary>
public static class Prefabs {
    private const string PATH = "Prefabs/";

    private static Dictionary<string, GameObject> _loaded = new Dictionary<string, GameObject>();

    public static GameObject Fetch(string name) {
        GameObject prefab;
        if (!_loaded.TryGetValue(name, out prefab)) {
            prefab = Resources.Load<GameObject>(PATH + name);
            _loaded.Add(name, prefab);
        }
        return Object.Instantiate(prefab);
    }
}
