using strange.extensions.context.impl;

/// <summary>
/// The scene's context object: the engine wakes it first, and it makes and starts the game's
/// context for its GameObject.
/// </summary>
public class GameContextView : ContextView {
    void Awake() {
        context = new GameContext(this).Start();
    }
}
