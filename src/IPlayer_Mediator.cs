/// <summary>
/// The player's mediator, found on a collider's parent chain.
/// </summary>
public interface IPlayer_Mediator {
}
