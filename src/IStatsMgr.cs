using System.Collections.Generic;

/// <summary>
/// Keeps the players' stats.
/// </summary>
public interface IStatsMgr {
    /// <summary>
    /// Adds value to the player's stat, in total and under each category's tag (the dictionary
    /// is read, not kept); with save the run's stats are handed to the stats service at once.
    /// </summary>
    void AddStat(StatName name, float value, PlayerID player, Dictionary<StatCat, string> cats, bool save = false);
}
