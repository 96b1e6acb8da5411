/*
 * Runs a campaign from a JSON level list loaded once from Resources: the playlist is a list of
 * slots, each holding scene-name variants, and most lookups pick one variant at random.
 * currentLevel finds the slot of the active scene, and nextLevel, endLevel and nextLevelNum are
 * derived from it, with the win scene coming after the last slot. Difficulty lives in static
 * fields, so every instance shares it and Clear resets it to the default. Perk counts come from
 * cumulative nanite thresholds scaled by the injected nanocart cost factor.
 */
using Newtonsoft.Json;
using UnityEngine;

public class CampaignMgr : LevelMgr {

    private const int MAX_DIFF = 2;
    private const int DEFAULT_DIFF = 1;
    private const string PATH = "Data/Campaigns/Campaign";
    private const int NANO_COST_BASELINE = 800;

    [Inject]
    public IUnlockMgr _uMgr { get; set; }
    [Inject]
    public IGamePrefsMgr _gamePrefsMgr { get; set; }

    [Inject]
    public IWorldFactorMgr _worldFactorMgr { get; set; }
    [Inject]
    public IPlayerManager _playerMgr { get; set; }

    [Inject(SDifficulty.bALLOW_SAVE_ANYWHERE)]
    public ISettingWriter<bool> _allowSave { get; set; }
    [Inject(WorldFactor.NANOCART_COST)]
    public ISetting<float> _nanoCost { get; set; }

    private LevelList _ll;

    /// <summary>
    /// Loaded on first access and kept for the life of the instance; every other member reads the
    /// campaign through this property.
    /// </summary>
    private LevelList ll {
        get {
            if(_ll == null)
                _ll = JsonConvert.DeserializeFile<LevelList>(Resources.Load(PATH) as TextAsset);

            return _ll;
        }
    }

    /// <summary>
    /// Returns a random variant for 0 &lt;= l &lt; slot count, the win scene when l equals the
    /// count, and an empty string otherwise. With 4 slots, GetLevel(4) is the win scene, and
    /// GetLevel(5) or GetLevel(-1) is empty.
    /// </summary>
    public override string GetLevel(int l) {
        if(l > -1) {
            if(l < ll.playlist.Count)
                return ll.playlist[l][Random.Range(0, ll.playlist[l].Count)];
            if(l == ll.playlist.Count)
                return ll.win;
        }
        return string.Empty;
    }

    public override string introLevel {
        get { return ll.playlist[0][0]; }
    }
    public override string firstLevel {
        // Reads slot 1, so the playlist needs at least two slots.
        get { return ll.playlist[1][Random.Range(0, ll.playlist[1].Count)]; }
    }

    public override string loseLevel {
        get { return ll.lose; }
    }

    public override string nextLevel {
        get {
            // When the active scene is in no slot, l stays -1 and GetLevel returns an empty
            // string; from the last slot it returns the win scene.
            int l = currentLevel;
            if(l > -1)
                ++l;
            return GetLevel(l);
        }
    }

    public override int nextLevelNum {
        get { return endLevel ? -1 : currentLevel + 1; }
    }

    public override bool endLevel {
        // While the win scene is active, currentLevel is -1 unless that name also appears in a
        // slot, so endLevel is false there.
        get { return currentLevel == ll.playlist.Count - 1; }
    }

    public override int currentLevel {
        get {
            // -999 marks "not yet resolved", as does another scene than the one resolved. After a
            // lookup the value is -1 or a valid slot index, and the scene name is matched against
            // every variant of each slot.
            if(_currentLevel < -1 || _resolvedLevelName != loadedLevelName) {
                _resolvedLevelName = loadedLevelName;
                _currentLevel = -1;
                for(int i = 0; i < ll.playlist.Count; ++i) {
                    // Exact name match; the first slot that holds the name wins.
                    if(ll.playlist[i].Contains(loadedLevelName)) {
                        _currentLevel = i;
                        break;
                    }
                }
            }
            return _currentLevel;
        }
    }

    public override GameMode mode {
        get {
            return ll.mode;
        }
    }

    public override int missions {
        get { return ll.playlist.Count - 1; }
    }

    public override int maxDifficulty {
        get { return MAX_DIFF; }
    }

    /// <summary>
    /// Static, like _difficulty: the first read in the process sets the default, and Clear makes
    /// the next read set it again.
    /// </summary>
    private static bool _difficultySet = false;
    public override int difficulty {
        get {
            if(!_difficultySet) {
                _difficulty = defaultDifficulty;
                _difficultySet = true;
            }
            return _difficulty;
        }
        protected set {
            _difficulty = value;
        }
    }

    private static int _difficulty;

    private int _currentLevel = -999;
    private string _resolvedLevelName;

    public override int defaultDifficulty {
        get {
            return DEFAULT_DIFF;
        }
    }

    [PostConstruct]
    public void Init() {
        // Turns off saving anywhere, then passes the difficulty (the default 1 on first read) and
        // the mode name to the world factor manager.
        _allowSave.val = false;
        _worldFactorMgr.SetDifficulty(difficulty, ll.mode.ToString());
    }

    public override void Clear() {
        base.Clear();
        _difficultySet = false;
    }

    /// <summary>
    /// Walks cumulative thresholds. Step k adds ceil(800 × nanocart cost × (0.66(k+1) + 0.34)), so
    /// at cost 1 the first perk needs 800 nanites and the second about 800 + 1328. Returns how many
    /// thresholds nanites reaches, with prevBound set to the last threshold reached (0 if none) and
    /// nextBound to the next one. Needs _nanoCost.val above zero; otherwise nextBound never grows
    /// and the loop does not end.
    /// </summary>
    private int PerksEarned(int nanites, out int prevBound, out int nextBound) {
        int total = 0;
        prevBound = nextBound = 0;
        while(true) {
            var baseline = NANO_COST_BASELINE * _nanoCost.val;
            const float inc = 0.66f;
            nextBound += Mathf.CeilToInt(baseline * (inc * (total + 1) + (1f - inc)));
            if(nanites < nextBound)
                return total;
            total += 1;
            prevBound = nextBound;
        }
    }

    public override int PerksEarned(int levelNanites, int totalNanites) {
        // Perks newly earned in the level are the perks at the total minus the perks at the total
        // before the level. At cost 1, a total of 900 with 200 from the level compares 1 against 0
        // and returns 1.
        int compareNanites = totalNanites - levelNanites;
        int prevBound, nextBound;
        return PerksEarned(totalNanites, out prevBound, out nextBound) - PerksEarned(compareNanites, out prevBound, out nextBound);
    }

    public override void PerkBounds(int totalNanites, out int prevBound, out int nextBound) {
        // Only the bounds are used. For 900 nanites at cost 1, prevBound is 800 and nextBound is
        // about 2128.
        PerksEarned(totalNanites, out prevBound, out nextBound);
    }
}
