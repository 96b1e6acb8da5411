/// <summary>
/// Where the players' lifetime and run stats are kept between runs.
/// </summary>
public interface IStatsDataService {
    /// <summary>A new table with every stat and category, all at zero.</summary>
    System.Collections.Generic.Dictionary<StatName, StatNameData> newStats { get; }
    /// <summary>Keeps the stats of the run in progress.</summary>
    void SaveRunStats(System.Collections.Generic.Dictionary<StatName, StatNameData> s);
}
