/*
 * Variant of the prefs service that holds a table from lower-case language identifiers such as
 * "schinese" to Language values. In that table french, german and russian map to FR, DE and RU,
 * and every other listed name maps to EN.
 */
using System.Collections.Generic;

public class GamePrefsDataServiceSteam : GamePrefsDataServiceExt {
    private Dictionary<string, Language> _steamLanguages = new Dictionary<string, Language>() {
        { "brazilian", Language.EN },
        { "bulgarian", Language.EN },
        { "czech", Language.EN },
        { "danish", Language.EN },
        { "dutch", Language.EN },
        { "english", Language.EN },
        { "finnish", Language.EN },
        { "french", Language.FR },
        { "german", Language.DE },
        { "greek", Language.EN },
        { "hungarian", Language.EN },
        { "italian", Language.EN },
        { "japanese", Language.EN },
        { "koreana", Language.EN },
        { "norwegian", Language.EN },
        { "polish", Language.EN },
        { "portuguese", Language.EN },
        { "romanian", Language.EN },
        { "russian", Language.RU },
        { "schinese", Language.EN },
        { "spanish", Language.EN },
        { "swedish", Language.EN },
        { "tchinese", Language.EN },
        { "thai", Language.EN },
        { "turkish", Language.EN },
        { "ukrainian", Language.EN },
    };

    /// <summary>
    /// Overrides the base hook with an empty body, so prefs read with Language.None keep that
    /// value.
    /// </summary>
    protected override void SetDefaultLanguage(GamePrefs prefs) {
    }
}
