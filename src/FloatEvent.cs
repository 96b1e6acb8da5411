/// <summary>
/// A changed value, such as a player's health, as UpdateHealthSignal carries it.
/// </summary>
public class FloatEvent {
}
