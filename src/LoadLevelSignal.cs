using strange.extensions.signal.impl;

/// <summary>
/// The scene to load.
/// </summary>
public class LoadLevelSignal : Signal<string> { }
