using strange.extensions.signal.impl;

/// <summary>
/// Dispatched once when the context launches.
/// </summary>
public class StartSignal : Signal { }
