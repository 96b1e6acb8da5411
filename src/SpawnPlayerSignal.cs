using strange.extensions.signal.impl;

/// <summary>
/// Where, which player, and how to spawn it.
/// </summary>
public class SpawnPlayerSignal : Signal<UnityEngine.Transform, PlayerID, PlayerSpawnData> { }
