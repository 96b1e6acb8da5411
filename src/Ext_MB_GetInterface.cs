using UnityEngine;

/// <summary>
/// Interface lookups on a GameObject: on itself, on it and its parents, on it and its children.
/// </summary>
public static class Ext_MB_GetInterface {
    public static T GetInterface<T>(this GameObject go) where T : class {
        return go.GetComponent<T>();
    }

    public static T GetInterface<T>(this Component c) where T : class {
        return c.GetComponent<T>();
    }

    public static T GetInterfaceInParent<T>(this GameObject go) where T : class {
        return go.GetComponentInParent<T>();
    }

    public static T GetInterfaceInChildren<T>(this GameObject go, bool includeInactive = false) where T : class {
        return go.GetComponentInChildren<T>(includeInactive);
    }
}
