using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads a JSON data file that was loaded from Resources as a TextAsset.
/// </summary>
public static class Ext_JsonConvert {
    extension(JsonConvert) {
        public static T DeserializeFile<T>(TextAsset file) {
            return JsonConvert.DeserializeObject<T>(file.text);
        }
    }
}
