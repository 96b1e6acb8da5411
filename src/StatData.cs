/*
 * Three accumulated figures for one stat, with a copy constructor for duplicating them.
 */
using UnityEngine;
public class StatData {
    public float total=0f;
    public float maxPerLevel=0f;
    public float maxPerRun=0f;

    public StatData() { }
    public StatData(StatData clone) {
        total=clone.total;
        maxPerLevel=clone.maxPerLevel;
        maxPerRun=clone.maxPerRun;
    }

    /// <summary>
    /// Totals add up, while the maxima keep the larger value. Adding total 3 and maxPerLevel 4 to
    /// total 5 and maxPerLevel 2 gives total 8 and maxPerLevel 4.
    /// </summary>
    public void Add(StatData toAdd) {
        total+=toAdd.total;
        maxPerLevel=Mathf.Max(maxPerLevel, toAdd.maxPerLevel);
        maxPerRun=Mathf.Max(maxPerRun, toAdd.maxPerRun);
    }
}
