using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Rolls mob prefab names from the pools in the data file Data/MobPools in Resources: an object
/// mapping each MobPoolName to its mobs' prefab names and weights. It is read on first use; without
/// the file every pool is empty.
/// </summary>
public class MobPoolMgr : IMobPoolMgr {
    private const string POOLS_PATH = "Data/MobPools";

    private Dictionary<MobPoolName, Dictionary<string, float>> _pools;
    private Dictionary<MobPoolName, Dictionary<string, float>> pools {
        get {
            if (_pools == null) {
                TextAsset file = Resources.Load(POOLS_PATH) as TextAsset;
                _pools = file == null ? new Dictionary<MobPoolName, Dictionary<string, float>>()
                    : JsonConvert.DeserializeFile<Dictionary<MobPoolName, Dictionary<string, float>>>(file);
            }
            return _pools;
        }
    }

    /// <summary>
    /// Picks between minTypes and maxTypes different mobs of the pool by weight, then rolls
    /// instances names among them. flatness moves every weight toward the pool's mean weight: 0
    /// keeps the weights, 1 makes all mobs equally likely. An empty or missing pool gives no names.
    /// </summary>
    public List<string> Roll(MobPoolName pool, int minTypes, int maxTypes, int instances, float flatness) {
        List<string> rolled = new List<string>();
        Dictionary<string, float> mobs;
        if (!pools.TryGetValue(pool, out mobs) || mobs.Count == 0) {
            return rolled;
        }

        float mean = mobs.Values.Average();
        Dictionary<string, float> left = mobs.ToDictionary(kv => kv.Key, kv => Mathf.Lerp(kv.Value, mean, flatness));
        Dictionary<string, float> types = new Dictionary<string, float>();
        int numTypes = System.Math.Min(Random.Range(minTypes, maxTypes + 1), left.Count);
        for (int i = 0; i < numTypes; i++) {
            string mob = Pick(left);
            if (mob == null) {
                break;
            }
            types.Add(mob, left[mob]);
            left.Remove(mob);
        }

        if (types.Count > 0) {
            for (int i = 0; i < instances; i++) {
                rolled.Add(Pick(types));
            }
        }
        return rolled;
    }

    /// <summary>
    /// A name drawn with chance in proportion to its weight; names of weight zero are never drawn.
    /// </summary>
    private static string Pick(Dictionary<string, float> weights) {
        float r = Random.Range(0f, weights.Values.Sum());
        string picked = null;
        foreach (var kv in weights) {
            if (kv.Value <= 0f) {
                continue;
            }
            picked = kv.Key;
            if (r < kv.Value) {
                break;
            }
            r -= kv.Value;
        }
        return picked;
    }
}
