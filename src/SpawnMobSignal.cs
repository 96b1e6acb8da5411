using strange.extensions.signal.impl;

/// <summary>
/// The chassis type and prefab name of the mob, the spawner it comes from, and whether it is a
/// dropped mob.
/// </summary>
public class SpawnMobSignal : Signal<ChassisType, string, MobSpawner, bool> { }
