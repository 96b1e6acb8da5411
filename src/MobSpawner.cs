/*
 * Spawner that asks for a mob through SpawnMobSignal, passing the chassis type, prefab name,
 * itself and droppedMob. An auto spawner spawns when Spawner.StartSpawn reaches it, and a dropped
 * auto spawner already spawns in Start. _spawned stops a second spawn through either path. A
 * delayed spawn, or one made before injection, waits in a coroutine and then polls each frame
 * until the signal is set.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using System.Collections;

public class MobSpawner : Spawner
{
    public bool auto = true;
    public ChassisType chassisType;
    public string prefabName;

    public bool droppedMob;
    private bool _spawned;

    [Inject]
    public SpawnMobSignal spawnMob { get; set; }

    public float minDelay = 0f;
    public float maxDelay = 0f;

    protected override void Start()
    {
        base.Start();
        // Dropped mobs do not wait for StartSpawn.
        if (_spawned) return;
        if (auto && droppedMob)
        {
            Spawn(true);
        }
    }
    protected override void OnStart()
    {
        if (_spawned) return;
        if (auto)
        {
            Spawn(true);
        }
    }

    public void DelayedSpawn (float delay = 0)
    {
        StartCoroutine(SpawnAfterTime(delay));
    }

    IEnumerator SpawnAfterTime(float delay)
    {
        int frames = 0;
        if (delay <= 0)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }
        // Warns once, at the tenth frame, but keeps waiting for as long as it takes.
        while (spawnMob == null)
        {
            if (frames == 10)
            {
                Debug.LogWarning("Spawner failed: " + this.name);
            }
            yield return null;
            ++frames;
        }

        if (spawnMob != null)
        {
            Spawn();
        }
    }

    /// <summary>
    /// _spawned is set before any delay, so the auto paths cannot queue a second spawn while this
    /// one waits.
    /// </summary>
    public void Spawn(bool useDelay = false)
    {
        _spawned = true;
        if (spawnMob == null || useDelay)
        {
            float delay = 0;
            // A random delay applies only to delayed spawns with maxDelay above 0. For example,
            // minDelay 1 and maxDelay 3 give a float between 1 and 3 seconds.
            if (useDelay && maxDelay > 0)
            {
                delay = UnityEngine.Random.Range(minDelay, maxDelay);
            }
            DelayedSpawn(delay);
        }
        else
        {
            // Dispatches straight away only when the signal is injected and no delay was asked
            // for.
            spawnMob.Dispatch(chassisType, prefabName, this, droppedMob);
        }
    }
}
