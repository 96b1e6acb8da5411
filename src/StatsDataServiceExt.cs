/*
 * Stores stat tables in two files under FOLDER: global stats in "stats" and the stats of the
 * current run in "runstats". The global table is read on first use, passed through InitStats and
 * written straight back, so the stored data gains entries for new enum values. Later reads use the
 * cached table until SetGlobalStats replaces it. Run stats are read only if their file exists,
 * then cached, and DeleteRunStats clears both the file and the cache.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class StatsDataServiceExt : ServiceSaveBaseExt, IStatsDataService {
    private const string FILE="stats";
    private const string RUNFILE="runstats";
    
    private Dictionary<StatName, StatNameData> _stats;
    private Dictionary<StatName, StatNameData> stats {
        get {
            if(_stats==null) {
                _stats = InitStats(ReadData<Dictionary<StatName, StatNameData>>(FOLDER, FILE));
                WriteData<Dictionary<StatName, StatNameData>>(_stats, FOLDER, FILE);
            }
            return _stats;
        }
    }

    /// <summary>
    /// Builds a fresh table with every stat and category on each access, without reading anything
    /// stored.
    /// </summary>
    public Dictionary<StatName, StatNameData> newStats { get { return InitStats(); } }


    private Dictionary<StatName, StatNameData> _savedRunStats;
    public Dictionary<StatName, StatNameData> savedRunStats {
        get {
            // Stays null when no run file exists. SaveRunStats writes the file but leaves this
            // cache as it was.
            if(_savedRunStats==null && Exists(FOLDER, RUNFILE)) _savedRunStats=ReadData<Dictionary<StatName, StatNameData>>(FOLDER, RUNFILE);
            return _savedRunStats;
        }
    }



    public Dictionary<StatName, StatNameData> GetGlobalStats() {
        return stats;
    }
    
    public void SetGlobalStats(Dictionary<StatName, StatNameData> s) {
        _stats=s;
        WriteData<Dictionary<StatName, StatNameData>>(s, FOLDER, FILE);
    }



    public void SaveRunStats(Dictionary<StatName, StatNameData> s) {
        WriteData<Dictionary<StatName, StatNameData>>(s, FOLDER, RUNFILE);
    }
    
    public void DeleteRunStats() {
        Delete(FOLDER, RUNFILE);
        _savedRunStats=null;
    }

        
        
    /// <summary>
    /// Builds a table with every stat name and every category, skipping NONE.
    /// Existing data is copied into comparer-backed dictionaries.
    /// </summary>
    private Dictionary<StatName, StatNameData> InitStats(Dictionary<StatName, StatNameData> data=null) {
        Dictionary<StatName, StatNameData> s=new Dictionary<StatName, StatNameData>(new StatNameComparer());

        if(data!=null) {
            foreach(KeyValuePair<StatName, StatNameData> kvp in data) {
                StatNameData snd=new StatNameData(kvp.Key);
                snd.cats=new Dictionary<StatCat, StatCatData>(kvp.Value.cats, new StatCatComparer());
                // The same StatData object is assigned, so the reconciliation below changes it in
                // place.
                snd.totals=kvp.Value.totals;
                s.Add(kvp.Key, snd);
            }
        }
        

        //mega-arse fix for the totals saving
        bool shouldCount=true;
        // Reconciles stored totals with sums over tags. For each stat, the tag values of its
        // categories are added up, stopping after the first category whose running total is above
        // zero; maxPerRun and maxPerLevel are summed the same way as totals. If the first stat
        // enumerated already matches its stored total, the whole pass stops; otherwise each stat's
        // stored figures become the larger of stored and summed. Tags of 3 and 4 against a stored
        // 5 give 7.
        foreach(KeyValuePair<StatName, StatNameData> kvp in s) {
            StatData summed=new StatData();
            foreach(KeyValuePair<StatCat, StatCatData> catkvp in kvp.Value.cats) {
                foreach(KeyValuePair<string, StatData> tagkvp in catkvp.Value.tags) {
                    summed.total+=tagkvp.Value.total;
                    summed.maxPerRun+=tagkvp.Value.maxPerRun;
                    summed.maxPerLevel+=tagkvp.Value.maxPerLevel;
                }
                if(summed.total>0f) break;
            }
            StatData stored=kvp.Value.totals;
            if(summed.total==stored.total && shouldCount) break;
            stored.total=Mathf.Max(summed.total, stored.total);
            stored.maxPerRun=Mathf.Max(summed.maxPerRun, stored.maxPerRun);
            stored.maxPerLevel=Mathf.Max(summed.maxPerLevel, stored.maxPerLevel);
            shouldCount=false;
        }
        


        // Walks every enum value, and NONE is never added as a stat or as a category.
        foreach(StatName name in System.Enum.GetValues(typeof(StatName))) {
            if(name==StatName.NONE) continue;
            // New stats are added, and every stat gets the categories it is missing.
            if(!s.ContainsKey(name)) {
                StatNameData snd=new StatNameData(name);
                s.Add(name, snd);
            }
            Dictionary<StatCat, StatCatData> sncd=s[name].cats;
            foreach(StatCat cat in System.Enum.GetValues(typeof(StatCat))) {
                if(cat==StatCat.NONE) continue;
                if(!sncd.ContainsKey(cat)) {
                    StatCatData sncat=new StatCatData(name, cat);
                    sncd.Add(cat, sncat);
                }
            }
        }
        return s;
    }
}
