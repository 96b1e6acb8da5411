/// <summary>
/// Where the control rebindings and the players' control preferences are kept between runs, as
/// texts by key.
/// </summary>
public interface IRebindingDataService {
    /// <summary>The text kept under key; null when there is none.</summary>
    string GetData(string key);
    void SetData(string key, string xml);
    /// <summary>Writes what SetData changed.</summary>
    void Save();
}
