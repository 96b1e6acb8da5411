/// <summary>
/// Names of the language table's objects and keys.
/// </summary>
public class LangObjs {
    public const string KEY_NAME = "name";
    public const string KEY_SHORTINFO = "shortinfo";
    public const string KEY_UNLOCKMETHOD = "unlockmethod";
    public const string KEY_TITLE = "title";
    /// <summary>A key under another key, such as "1.shortinfo" for difficulty 1's short info.</summary>
    public const string SUBKEY_FMT = "{0}.{1}";

    public const string MENU_MAIN = "menu_main";
    public const string MENU_MISC = "menu_misc";
    public const string DIFFICULTY = "difficulty";
    public const string UPDATE_NEWS = "update_news";
    public const string MAP = "map";
}
