using System.Collections.Generic;

/// <summary>
/// Compares PlayerIDs by value, without boxing, for dictionaries keyed by player.
/// </summary>
public struct PlayerIDComparer : IEqualityComparer<PlayerID> {
    public bool Equals(PlayerID x, PlayerID y) {
        return x == y;
    }

    public int GetHashCode(PlayerID obj) {
        return (int)obj;
    }
}
