/// <summary>
/// Reads GamePrefs from FOLDER/"game" on first use and caches the record, calling the
/// SetDefaultLanguage hook when its language is None. SetPrefs replaces the cached record and
/// writes it back.
/// </summary>
public class GamePrefsDataServiceExt : ServiceSettingsBaseExt, IGamePrefsDataService {

    private const string FILE = "game";

    private GamePrefs _dat;
    private GamePrefs dat {
        get {
            if(_dat == null) {
                _dat = ReadData<GamePrefs>(FOLDER, FILE);
                if(_dat.language == Language.None)
                    SetDefaultLanguage(_dat);
            }
            return _dat;
        }
        set {
            _dat = value;
        }
    }

    protected virtual void SetDefaultLanguage(GamePrefs prefs) { }

    public void SetPrefs(GamePrefs data) {
        dat = data;
        WriteData<GamePrefs>(dat, FOLDER, FILE);
    }

    public GamePrefs GetPrefs() {
        return dat;
    }
}
