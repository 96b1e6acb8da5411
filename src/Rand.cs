using UnityEngine;

/// <summary>
/// The random numbers of level generation, from the engine's generator, which SUBGEN2 seeds so that
/// a seed always gives the same level.
/// </summary>
public static class Rand {
    /// <summary>min inclusive, max exclusive.</summary>
    public static int R(int min, int max) {
        return Random.Range(min, max);
    }

    /// <summary>Both ends inclusive.</summary>
    public static float R(float min, float max) {
        return Random.Range(min, max);
    }
}
