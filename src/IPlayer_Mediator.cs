/// <summary>
/// The player's mediator, found on a collider's parent chain.
/// </summary>
public interface IPlayer_Mediator {
    /// <summary>
    /// Called once the level has been generated and populated.
    /// </summary>
    void PostGenerate();
}
