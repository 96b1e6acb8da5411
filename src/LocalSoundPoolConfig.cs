/*
 * Sound pool settings, edited as a serialized array and turned into lookups after Unity
 * deserializes the asset: instance limits per name, and a precache table holding only the flagged
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalSoundPoolConfig : ScriptableObject, ISerializationCallbackReceiver {
    [Serializable]
    struct SoundPoolData {
        public string name;
        public int maxInstances;
        public bool precache;
    }

    [SerializeField]
    SoundPoolData[] _spd;
    [SerializeField]
    int _defaultMax;

    [NonSerialized]
    public Dictionary<string, int> precache = new Dictionary<string, int>();

    private Dictionary<string, int> _maxInstances = new Dictionary<string, int>();
    private int defaultMax {
        get { return _defaultMax; }
    }

    public void OnBeforeSerialize() {
    }

    public void OnAfterDeserialize() {
        // Both tables are cleared before refilling so that a repeated deserialization does not
        // meet old keys. Dictionary.Add throws on a repeated name, so the names in _spd must be
        // unique.
        _maxInstances.Clear();
        precache.Clear();
        for(int i = 0, len = _spd.Length; i < len; i++) {
            _maxInstances.Add(_spd[i].name, _spd[i].maxInstances);
            if(_spd[i].precache)
                precache.Add(_spd[i].name, _spd[i].maxInstances);
        }
    }
}
