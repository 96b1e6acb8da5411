using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// Data kept as JSON files, Application.persistentDataPath/folder/file.json. A missing file reads
/// as the type's defaults; enums are written by name.
/// </summary>
public abstract class ServiceBaseExt {

    private static readonly JsonSerializerSettings _json = new JsonSerializerSettings {
        Formatting = Formatting.Indented,
        Converters = { new StringEnumConverter() }
    };

    private static string FilePath(string folder, string file) {
        return Path.Combine(Application.persistentDataPath, folder, file + ".json");
    }

    protected T ReadData<T>(string folder, string file) where T : new() {
        string path = FilePath(folder, file);
        if(!File.Exists(path))
            return new T();
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), _json);
    }

    protected void WriteData<T>(T data, string folder, string file) {
        string path = FilePath(folder, file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonConvert.SerializeObject(data, _json));
    }
}
