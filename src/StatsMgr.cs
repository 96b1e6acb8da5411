/*
 * AddStat writes each value twice, into the player's own table and into the run table, through one
 * shared Add that creates any missing stat, category or tag entry on the way.
 */
using System.Collections.Generic;

/// <summary>
/// The players' stats of this session, per player: each stat's total and its breakdown by
/// category and tag; the run's stats of all players together are kept for the stats service.
/// </summary>
public class StatsMgr : IStatsMgr {
    [Inject]
    public IStatsDataService statsData { get; set; }

    private Dictionary<PlayerID, Dictionary<StatName, StatNameData>> _stats = new Dictionary<PlayerID, Dictionary<StatName, StatNameData>>();
    /// <summary>
    /// Null until the first AddStat, which takes it from statsData.newStats; it is then kept for
    /// the life of this manager.
    /// </summary>
    private Dictionary<StatName, StatNameData> _run;

    public void AddStat(StatName name, float value, PlayerID player, Dictionary<StatCat, string> cats, bool save = false) {
        Dictionary<StatName, StatNameData> stats;
        // A player's table is created when that player's first stat arrives.
        if (!_stats.TryGetValue(player, out stats)) {
            stats = new Dictionary<StatName, StatNameData>();
            _stats.Add(player, stats);
        }
        Add(stats, name, value, cats);
        if (_run == null) {
            _run = statsData.newStats;
        }
        Add(_run, name, value, cats);
        // The run is written only when save is true; otherwise it stays in memory.
        if (save) {
            statsData.SaveRunStats(_run);
        }
    }

    private static void Add(Dictionary<StatName, StatNameData> stats, StatName name, float value, Dictionary<StatCat, string> cats) {
        StatNameData snd;
        if (!stats.TryGetValue(name, out snd)) {
            snd = new StatNameData(name);
            stats.Add(name, snd);
        }
        // The total counts value once, while each category's tag also gets the full value: value 5
        // with two categories adds 5 to the total and 5 to each tag. An empty cats adds to the
        // total only, and a null cats throws.
        snd.totals.total += value;
        foreach (KeyValuePair<StatCat, string> kvp in cats) {
            StatCatData scd;
            if (!snd.cats.TryGetValue(kvp.Key, out scd)) {
                scd = new StatCatData(name, kvp.Key);
                snd.cats.Add(kvp.Key, scd);
            }
            StatData sd;
            if (!scd.tags.TryGetValue(kvp.Value, out sd)) {
                sd = new StatData();
                scd.tags.Add(kvp.Value, sd);
            }
            sd.total += value;
        }
    }
}
