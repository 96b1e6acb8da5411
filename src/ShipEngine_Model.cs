/// <summary>
/// Implements an interface with no members, so it holds nothing.
/// </summary>
public class ShipEngine_Model : IShipEngine_Model {
}
