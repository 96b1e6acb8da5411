using strange.extensions.signal.impl;

/// <summary>
/// A radar notice with three values, such as the body seen, where, and for how long.
/// </summary>
public class RadarNotifySignal<T1, T2, T3> : Signal<T1, T2, T3> { }
