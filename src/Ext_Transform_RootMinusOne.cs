using UnityEngine;

public static class Ext_Transform_RootMinusOne {
    /// <summary>
    /// The ancestor just below the root (the transform itself if it is the root or a root's child).
    /// </summary>
    public static Transform RootMinusOne(this Transform t) {
        while (t.parent != null && t.parent.parent != null) {
            t = t.parent;
        }
        return t;
    }
}
