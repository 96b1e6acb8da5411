using System.Collections.ObjectModel;

/// <summary>
/// The language table: objects, each holding texts by key.
/// </summary>
public interface ILangMgr {
    /// <summary>The object's keys in the table's order; null for an object the table lacks.</summary>
    ReadOnlyCollection<string> GetKeys(string obj);
    /// <summary>The text of the object's key; null where the table lacks it.</summary>
    string GetText(string obj, string key);
}
