/*
 * A strange Signal with no parameters; dispatching it passes its listeners nothing.
 */
using strange.extensions.signal.impl;

public class WinLevelSignal : Signal { }
