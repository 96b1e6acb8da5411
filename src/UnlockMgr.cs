using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Unlocked guids by category. A player starts with the unlocks listed in the JSON data file
/// Data/Unlocks in Resources, an object mapping each category to its guids.
/// </summary>
public class UnlockMgr : IUnlockMgr {

    private const string PATH = "Data/Unlocks";

    private Dictionary<UnlockCat, HashSet<string>> _unlocked;
    private Dictionary<UnlockCat, HashSet<string>> unlocked {
        get {
            if(_unlocked == null)
                _unlocked = JsonConvert.DeserializeFile<Dictionary<UnlockCat, HashSet<string>>>(Resources.Load(PATH) as TextAsset);
            return _unlocked;
        }
    }

    public bool IsUnlocked(UnlockCat cat, string guid) {
        HashSet<string> guids;
        return unlocked.TryGetValue(cat, out guids) && guids.Contains(guid);
    }
}
