/*
 * Strange signal with a single bool payload.
 */
using strange.extensions.signal.impl;

public class ShuntCollisionLayerSignal : Signal<bool> {}
