using System.Collections.Generic;

/// <summary>
/// Compares StatName keys as their values, without boxing.
/// </summary>
public class StatNameComparer : IEqualityComparer<StatName> {
    public bool Equals(StatName a, StatName b) {
        return a == b;
    }

    public int GetHashCode(StatName n) {
        return (int)n;
    }
}
