/*
 * A parameterless strange signal whose listeners receive no arguments.
 */
using strange.extensions.signal.impl;

public class GameEndingSignal : Signal { }
