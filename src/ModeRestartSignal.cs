/*
 * A strange signal whose single argument is a SignalDummy.
 */
using strange.extensions.signal.impl;

public class ModeRestartSignal : Signal<SignalDummy> { }
