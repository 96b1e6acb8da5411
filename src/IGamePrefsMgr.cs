public interface IGamePrefsMgr {
    bool tutorial { get; set; }
    int campaignDifficulty { get; set; }
    string lastUpdateNews { get; set; }
}
