/// <summary>
/// Where the graphics settings are kept between runs.
/// </summary>
public interface IPerfDataService {
    PerfData GetPerfSettings();
    void SetPerfSettings(PerfData data);
}
