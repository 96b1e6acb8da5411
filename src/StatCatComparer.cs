using System.Collections.Generic;

/// <summary>
/// Compares StatCat keys as their values, without boxing.
/// </summary>
public class StatCatComparer : IEqualityComparer<StatCat> {
    public bool Equals(StatCat a, StatCat b) {
        return a == b;
    }

    public int GetHashCode(StatCat c) {
        return (int)c;
    }
}
