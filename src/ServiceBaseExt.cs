/*
 * Base class for the data services: subclasses read and write with a folder and a file name, and
 * both directions use the same serializer settings, so what is written reads back the same way.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// Data kept as JSON files, Application.persistentDataPath/folder/file.json. A missing or unreadable
/// file reads as the type's defaults; enums are written by name.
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
        // A missing file gives a fresh T without logging; a file that fails to read is logged and
        // also gives a fresh T.
        if(!File.Exists(path))
            return new T();
        try {
            T data = JsonConvert.DeserializeObject<T>(File.ReadAllText(path), _json);
            // A file containing only null deserializes to null and also falls back to new T().
            if(data != null)
                return data;
        }
        catch(Exception e) when(e is IOException || e is UnauthorizedAccessException || e is JsonException) {
            Debug.LogError("Unreadable " + path + ": " + e.Message);
        }
        return new T();
    }

    protected void WriteData<T>(T data, string folder, string file) {
        string path = FilePath(folder, file);
        // Creates the folder first so that the first write succeeds; WriteAllText replaces the
        // whole file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonConvert.SerializeObject(data, _json));
    }

    protected bool Exists(string folder, string file) {
        return File.Exists(FilePath(folder, file));
    }

    protected void Delete(string folder, string file) {
        if(Exists(folder, file))
            File.Delete(FilePath(folder, file));
    }
}
