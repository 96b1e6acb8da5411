/*
 * A strange Signal with no type arguments; dispatching it hands listeners no values.
 */
using strange.extensions.signal.impl;

public class TogglePosteriseSignal : Signal { }
