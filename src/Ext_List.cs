using System.Collections.Generic;

public static class Ext_List {
    /// <summary>
    /// Same count and equal items at each index.
    /// </summary>
    public static bool ContentsEqual<T>(this List<T> a, List<T> b) {
        if (a.Count != b.Count) {
            return false;
        }
        for (int i = 0; i < a.Count; i++) {
            if (!EqualityComparer<T>.Default.Equals(a[i], b[i])) {
                return false;
            }
        }
        return true;
    }
}
