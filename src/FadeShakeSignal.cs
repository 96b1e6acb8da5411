/*
 * A parameterless strange signal; its listeners receive no arguments.
 */
using strange.extensions.signal.impl;

public class FadeShakeSignal : Signal { }
