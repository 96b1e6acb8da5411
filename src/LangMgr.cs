using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The language table is the JSON data file Data/Lang in Resources, an object mapping each object
/// to its texts by key; it is read on first use.
/// </summary>
public class LangMgr : ILangMgr {

    private const string PATH = "Data/Lang";

    private Dictionary<string, Dictionary<string, string>> _table;
    private Dictionary<string, Dictionary<string, string>> table {
        get {
            if(_table == null)
                _table = JsonConvert.DeserializeFile<Dictionary<string, Dictionary<string, string>>>(Resources.Load(PATH) as TextAsset);
            return _table;
        }
    }

    public ReadOnlyCollection<string> GetKeys(string obj) {
        Dictionary<string, string> texts;
        return table.TryGetValue(obj, out texts) ? texts.Keys.ToList().AsReadOnly() : null;
    }

    public string GetText(string obj, string key) {
        Dictionary<string, string> texts;
        string text;
        return obj != null && table.TryGetValue(obj, out texts) && texts.TryGetValue(key, out text) ? text : null;
    }
}
