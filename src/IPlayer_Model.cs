/// <summary>
/// Adds no members of its own to IChassis_Model.
/// </summary>
public interface IPlayer_Model : IChassis_Model {
}
