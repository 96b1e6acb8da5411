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
    public const string MENU_GAME = "menu_game";
    public const string MENU_CTRLS = "menu_ctrls";
    public const string MENU_LOGS = "menu_logs";
    public const string LANGUAGE = "language";
    public const string DIFFICULTY = "difficulty";
    public const string UPDATE_NEWS = "update_news";
    public const string MAP = "map";
    public const string HUD = "hud";
    public const string AMMOTYPE = "ammotype";
    public const string ICONS_AMMO = "icons_ammo";
    public const string ICONS_MODULES = "icons_modules";
    public const string FACTORS = "factors";
    public const string KEY_MODIFIER = "modifier";
    /// <summary>A module's full name: its name and its modifier.</summary>
    public static readonly LangKeyData COMP_MODULENAMEFULL = new LangKeyData(MENU_MISC, "modulenamefull");
}
