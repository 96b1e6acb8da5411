/*
 * Strange signals registering an actor, module, hull or chassis mediator, each carrying that
 * mediator.
 */
using strange.extensions.signal.impl;

public class RegisterActorSignal : Signal<IActor_Mediator>{}
public class RegisterModuleSignal : Signal<IModule_Mediator>{}
public class RegisterHullSignal: Signal<IModuleHull_Mediator>{}
public class RegisterChassisSignal: Signal<IChassis_Mediator>{}
