/// <summary>
/// The AI's reader: it has no device to read, so its signals are dispatched by whatever drives the
/// AI, and listeners hear them as they would a player's.
/// </summary>
public class AIInput : InputReader {
}
