namespace evt {
    /// <summary>
    /// A change in the level's GameState, as listeners are told of it.
    /// </summary>
    public class GameStateEvent {
    }
}
