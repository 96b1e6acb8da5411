/// <summary>
/// Where the game preferences are kept between runs.
/// </summary>
public interface IGamePrefsDataService {
    GamePrefs GetPrefs();
    void SetPrefs(GamePrefs data);
}
