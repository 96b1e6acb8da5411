/// <summary>
/// A language table entry: the object and the key within it.
/// </summary>
public class LangKeyData {
    public string obj { get; private set; }
    public string key { get; private set; }

    public LangKeyData(string obj, string key) {
        this.obj = obj;
        this.key = key;
    }

    /// <summary>As a text field: the entry's own text (see LangText.ToCompKey).</summary>
    public override string ToString() {
        return LangText.ToCompKey(obj, key);
    }
}
