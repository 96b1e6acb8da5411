/*
 * Base for level managers. It reads the name and build index of the active scene from Unity's
 * SceneManager and declares the campaign queries that subclasses answer. It also keeps player
 * spawn data in a static table that every instance shares and that survives scene loads:
 * SetPlayerSpawnData merges into the table, SetPlayerSaved marks one entry and Clear empties it.
 * The perk methods default to no perks and zero bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class LevelMgr : ILevelMgr {

    private string _loadedLevelName;
    /// <summary>
    /// -1 means not read yet. The build index is cached on first read and, unlike the name, is not
    /// read again after a scene change.
    /// </summary>
    private int _loadedLevel = -1;

    /// <summary>
    /// Static, so spawn data set before a scene load is still there after it; null until
    /// SetPlayerSpawnData or Clear creates it.
    /// </summary>
    protected static Dictionary<PlayerID, PlayerSpawnData> _playerData;

    protected string loadedLevelName {
        get { 
            // Cached from the active scene, and read again once another scene is active: the
            // manager is kept across loads.
            if(_loadedLevelName != SceneManager.GetActiveScene().name)
                _loadedLevelName = SceneManager.GetActiveScene().name;
            return _loadedLevelName; 
        }
    }

    protected int loadedLevel {
        get { 
            if(_loadedLevel == -1)
                _loadedLevel = SceneManager.GetActiveScene().buildIndex;
            return _loadedLevel;
        }
    }

    public virtual int currentLevel { get { return -1; } }
    public abstract string GetLevel(int l);
    public abstract string introLevel { get; }
    public abstract string firstLevel {get;}
    public abstract string nextLevel {get;}
    public abstract string loseLevel { get; }
    public abstract int nextLevelNum {get;}
    public abstract bool endLevel { get; }
    public abstract GameMode mode {get;}
    public abstract int difficulty { get; protected set; }
    public abstract int defaultDifficulty { get; }

    public abstract int maxDifficulty { get; }
    public abstract int missions { get; }

    /// <summary>
    /// Just use PlayerID.ONE if playing single player.
    /// </summary>
    public PlayerSpawnData GetPlayerSpawnData(PlayerID pid = PlayerID.ONE) {
        PlayerSpawnData psd;

        // Returns null, with a log line, both when no table exists and when pid has no entry.
        if(_playerData != null && _playerData.TryGetValue(pid, out psd))
            return psd;

        Debug.Log("No stored player spawn data found for " + pid);
        return null;
    }

    public void SetPlayerSpawnData(Dictionary<PlayerID, PlayerSpawnData> playerData) {
        if(_playerData == null)
            _playerData = new Dictionary<PlayerID, PlayerSpawnData>();

        // Could just copy the dictionary over, but we want to use the default dictionary constructor.
        foreach(var pair in playerData) {
            // Keys in the stored table that playerData lacks are kept; matching keys are
            // overwritten.
            if(_playerData.ContainsKey(pair.Key))
                _playerData[pair.Key] = pair.Value;
            else
                _playerData.Add(pair.Key, pair.Value);
        }
    }


    public void SetPlayerSaved(PlayerID pid = PlayerID.ONE) {
        if(_playerData != null) {
            PlayerSpawnData psd;

            if(_playerData.TryGetValue(pid, out psd)) {
                // Marks the stored entry's mode as SAVE; a missing table or entry only logs a
                // warning.
                psd.mode = SaveMode.SAVE;
                _playerData[pid] = psd;
            }
            else {
                Debug.LogWarning("No PlayerSpawnData set for " + pid + "!");
            }
        }
        else {
            Debug.LogWarning("No PlayerSpawnData set!");
        }
    }

    public virtual int PerksEarned(int levelNanites, int totalNanites) { return 0; }
    public virtual void PerkBounds(int totalNanites, out int prevBound, out int nextBound) {
        prevBound = nextBound = 0;
    }
    
    public virtual void Clear() {
        // Leaves an empty table in place, never null.
        if(_playerData == null)
            _playerData = new Dictionary<PlayerID, PlayerSpawnData>();
        else
            _playerData.Clear();
    }
}
