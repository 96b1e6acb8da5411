using FMOD.Studio;

/// <summary>
/// One music event plays at a time: playing another stops and releases the one before. The playing
/// event is static, as each scene makes a new context and manager while the music goes on.
/// </summary>
public class MusicMgr : IMusicMgr {
    private static EventInstance _music;

    public void Play(string path) {
        if (_music != null) {
            _music.stop(STOP_MODE.ALLOWFADEOUT);
            _music.release();
        }
        _music = Sound.CreateInstance(path);
        if (_music != null)
            _music.start();
    }
}
