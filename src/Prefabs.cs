using UnityEngine;

/// <summary>
/// Makes copies of the prefabs under Resources/Prefabs by name.
/// </summary>
public static class Prefabs {
    private const string PATH = "Prefabs/";

    public static GameObject Fetch(string name) {
        return Object.Instantiate(Resources.Load<GameObject>(PATH + name));
    }
}
