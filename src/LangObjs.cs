/// <summary>
/// Names of the language table's objects and keys.
/// </summary>
public static class LangObjs {
    public const string KEY_NAME = "name";
    public const string KEY_SHORTINFO = "shortinfo";
}
