/// <summary>
/// Stages of a level's life.
/// </summary>
public enum GameState {
    GENERATING,
    SPAWNING
}
