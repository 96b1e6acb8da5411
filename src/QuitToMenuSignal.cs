/*
 * A strange signal that passes one bool to its listeners.
 */
using strange.extensions.signal.impl;

public class QuitToMenuSignal : Signal<bool> { }
