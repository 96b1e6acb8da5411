using System;
using strange.extensions.signal.impl;

/// <summary>
/// The fade stages to run in order, what to call when they end, and whether they run in real time.
/// </summary>
public class FadeSignal : Signal<FadeStage[], Action, bool> { }
