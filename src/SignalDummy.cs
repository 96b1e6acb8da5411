/// <summary>
/// An empty payload for signals that carry nothing but must carry something.
/// </summary>
public class SignalDummy {
}
