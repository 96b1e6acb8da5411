using strange.extensions.context.impl;

/// <summary>
/// The scene's context object: the engine wakes it first, and it makes and starts the game's
/// context for its GameObject, which AppView keeps across loads. The copy that a reloaded start
/// scene brings makes no second context: it goes at once, with what it holds.
/// </summary>
public class GameContextView : ContextView {
    static GameContextView _kept;

    void Awake() {
        if (_kept != null) {
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        _kept = this;
        context = new GameContext(this).Start();
    }
}
