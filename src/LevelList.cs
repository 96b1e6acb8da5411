/*
 * Shape that CampaignMgr deserializes: one list of scene-name variants per slot, plus the win and
 * lose scenes and the mode.
 */
using System.Collections.Generic;

public class LevelList {

    public List<List<string>> playlist;
    public string win;
    public string lose;
    public int minDifficulty;
    public GameMode mode;
}
