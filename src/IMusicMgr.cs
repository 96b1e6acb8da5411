/// <summary>
/// Plays the level's music.
/// </summary>
public interface IMusicMgr {
    void Play(string path);
}
