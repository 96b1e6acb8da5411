/// <summary>
/// The model of a chassis, as its modules see it.
/// </summary>
public interface IChassis_Model {
}
