using strange.extensions.command.impl;
using strange.extensions.injector.api;
using UnityEngine;

/// <summary>
/// Makes a mob at its spawner, under the context's parent, from the prefab table of the manager of
/// its chassis type; the spawner's room, where it names one, hears of the mob.
/// </summary>
public class SpawnMobCmd : Command {
    [Inject]
    public ChassisType chassisType { get; set; }
    [Inject]
    public string prefabName { get; set; }
    [Inject]
    public MobSpawner spawner { get; set; }
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }
    [Inject(GApp.tCONTEXT_PARENT)]
    public ISetting<Transform> contextParent { get; set; }

    public override void Execute() {
        IChassisManager manager = injectionBinder.GetInstance<IChassisManager>(chassisType);
        GameObject mob = manager.Spawn(prefabName, spawner.transform.position, spawner.transform.rotation, contextParent.val);
        if (spawner.room != null) {
            spawner.room.OnMobSpawned(mob.GetComponent<IAIInterface>());
        }
    }
}
