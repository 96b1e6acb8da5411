/*
 * Strange signals for toggling a menu with a bool and reporting a hardpoint setup list.
 */
using strange.extensions.signal.impl;

public class MenuToggleSignal : Signal<bool>{}
public class HardpointsSetupSignal : Signal<HardpointSetupList>{}
