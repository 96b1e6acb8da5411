/// <summary>
/// Reads PerfData from FOLDER/"system" on first use and caches it; SetPerfSettings replaces the
/// cache and writes the data back, and GetPerfSettings returns the cached object.
/// </summary>
public class PerfDataServiceExt : ServiceSettingsBaseExt, IPerfDataService {

    private const string FILE = "system";

    private PerfData _dat;
    private PerfData dat {
        get {
            if(_dat == null) {
                _dat = ReadData<PerfData>(FOLDER, FILE);
            }
            return _dat;
        }
        set {
            _dat = value;
        }
    }

    public void SetPerfSettings(PerfData data) {
        dat = data;
        WriteData<PerfData>(dat, FOLDER, FILE);
    }

    public PerfData GetPerfSettings() {
        return dat;
    }
}
