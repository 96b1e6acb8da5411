/*
 * Stores rebinding XML strings by key in a dictionary that is read from the bindings file on first
 * use and written back whole by Save.
 */
using System.Collections.Generic;
using UnityEngine;

public class RebindingDataServiceExt : ServiceCtrlBaseExt, IRebindingDataService
{
    private const string FILE = "bindings";

    private Dictionary<string, string> _data;
    private Dictionary<string, string> data
    {
        get
        {
            // lazy load
            if (_data == null)
                Load();

            return _data;
        }
    }

    public RebindingDataServiceExt() { }

    /// <summary>
    /// A missing key returns null, since TryGetValue overwrites val with its default.
    /// </summary>
    public string GetData(string key)
    {
        string val = string.Empty;
        data.TryGetValue(key, out val);

        return val;
    }

    public void SetData(string key, string xml)
    {
        // set if already contain value, add otherwise
        if (data.ContainsKey(key))
            data[key] = xml;
        else
            data.Add(key, xml);
    }

    /// <summary>
    /// Calling Save before any other access still loads first, through the data property.
    /// </summary>
    public void Save()
    {
        WriteData(data, FOLDER, FILE);
    }

    private void Load()
    {
        _data = ReadData<Dictionary<string, string>>(FOLDER, FILE);
    }
}
