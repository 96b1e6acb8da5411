/// <summary>
/// The random numbers of level generation, from a generator of their own that SUBGEN2 seeds, so that
/// a seed always gives the same level, whatever else draws from the engine's generator meanwhile.
/// </summary>
public static class Rand {
    private static System.Random _random = new System.Random(0);

    public static void InitState(int seed) {
        _random = new System.Random(seed);
    }

    /// <summary>min inclusive, max exclusive.</summary>
    public static int R(int min, int max) {
        return _random.Next(min, max);
    }

    /// <summary>Both ends inclusive.</summary>
    public static float R(float min, float max) {
        return min + (max - min) * _random.Next(0, 1000001) / 1000000f;
    }
}
