/// <summary>
/// The saved player, its spawn data, in file "player".
/// </summary>
public class PlayerDataServiceExt : ServiceSaveBaseExt, IPlayerDataService {
    private const string FILE = "player";

    public PlayerSpawnData GetPlayer() {
        return Exists(FOLDER, FILE) ? ReadData<PlayerSpawnData>(FOLDER, FILE) : null;
    }

    public void SetPlayer(PlayerSpawnData data) {
        WriteData<PlayerSpawnData>(data, FOLDER, FILE);
    }
}
