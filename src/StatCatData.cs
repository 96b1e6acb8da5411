/*
 * Stats for one stat name within one category, with a StatData per tag string; name and category
 * are fixed at construction.
 */
using System.Collections.Generic;

public class StatCatData {

    public StatCatData(StatName sn, StatCat sc) { 
        name = sn;
        cat = sc;
    }
    public StatName name { get; private set; }
    public StatCat cat { get; private set; }

    public Dictionary<string, StatData> tags=new Dictionary<string, StatData>();
}
