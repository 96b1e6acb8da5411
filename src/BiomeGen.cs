using System.Linq;
using UnityEngine;

/// <summary>
/// The generator of one biome's rooms; generation gives each room it places a reference to it.
/// </summary>
public class BiomeGen {
    /// <summary>
    /// How many rooms of the level carry this generator.
    /// </summary>
    public int GetNumRooms() {
        return Object.FindObjectsOfType<Room>().Count(r => r.biomeGen == this);
    }
}
