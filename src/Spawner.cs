/*
 * Base for spawners. Each one adds itself to a static list in Start and leaves it in OnDestroy.
 * The StartSpawn coroutine calls OnStart on the registered spawners, one per frame.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;

public abstract class Spawner : View
{
    private static List<Spawner> _all = new List<Spawner>();

    public Room room;

    private bool _registered;

    public static IEnumerator StartSpawn()
    {
        // Count is read on every pass, so spawners that register during the run are reached as
        // well.
        for(int i = 0; i < _all.Count; ++i)
        {
            _all[i].OnStart();
            yield return null;
        }
    }

    protected override void Start()
    {
        base.Start();
        _all.Add(this);
        _registered = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only spawners that reached Start are removed.
        if (_registered)
        {
            _all.Remove(this);
        }
    }

    protected abstract void OnStart();
}
