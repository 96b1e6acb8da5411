using strange.extensions.signal.impl;

/// <summary>
/// The level number, whether the load screen shows, and a message.
/// </summary>
public class LoadScreenSignal : Signal<int, bool, string> { }
