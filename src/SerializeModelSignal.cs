/*
 * Strange signal carrying a string, an integer, an actor manager and a save mode.
 */
using UnityEngine;

using strange.extensions.signal.impl;

public class SerializeModelSignal : Signal<string, int, IActorManager, SaveMode> {}
