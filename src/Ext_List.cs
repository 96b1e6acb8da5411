using System.Collections.Generic;
using System.Linq;

public static class Ext_List {
    /// <summary>
    /// Same count and equal items at each index.
    /// </summary>
    public static bool ContentsEqual<T>(this List<T> a, List<T> b) {
        return a.SequenceEqual(b);
    }
}
