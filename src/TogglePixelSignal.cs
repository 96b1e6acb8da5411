/*
 * A strange Signal that takes no arguments, so its listeners are called with none.
 */
using strange.extensions.signal.impl;

public class TogglePixelSignal : Signal { }
