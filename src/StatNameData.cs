/*
 * All data for one stat name: overall totals plus one StatCatData per category, keyed through
 * StatCatComparer.
 */
using System.Collections.Generic;

public class StatNameData {
    
    public StatNameData(StatName sn) { name = sn; }
    public StatName name { get; private set; }
    public StatData totals=new StatData();
    public Dictionary<StatCat, StatCatData> cats=new Dictionary<StatCat, StatCatData>(new StatCatComparer());
}
