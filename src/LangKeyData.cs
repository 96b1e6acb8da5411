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
}
