// Stand-in for UnityEngine.Random (engine host, not served by any registry): real maths, only the members the game calls.
using System;

namespace UnityEngine {
    /// <summary>
    /// One seeded generator for the whole program, so a run is repeatable; InitState reseeds it.
    /// </summary>
    public static class Random {
        static System.Random _rng = new System.Random(0);

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        /// <summary>min inclusive, max exclusive; min when max is not above it.</summary>
        public static int Range(int min, int max) { return max > min ? _rng.Next(min, max) : min; }
        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * Value01(); }

        /// <summary>A rotation drawn uniformly from all rotations.</summary>
        public static Quaternion rotation {
            get {
                double u1 = _rng.NextDouble(), u2 = _rng.NextDouble() * 2 * Math.PI, u3 = _rng.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                Quaternion q;
                q.x = (float)(a * Math.Sin(u2)); q.y = (float)(a * Math.Cos(u2));
                q.z = (float)(b * Math.Sin(u3)); q.w = (float)(b * Math.Cos(u3));
                return q;
            }
        }

        static float Value01() { return (float)(_rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
    }
}
