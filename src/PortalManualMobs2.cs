/*
 * Behaviour-tree action that gets the Room component from the object GO.Find returns for the
 * string parameter and sets the emission rate of the particle system on each spawner in its
 * manualMobs2 collection to the float parameter, succeeding on every tick.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class PortalManualMobs2 : AgentAction, IActionClass
{
    public bool OnForward(Tree sender)
    {
        return true;
    }

    public BehaveResult Init(Tree sender)
    {
        return BehaveResult.Success;
    }

    public BehaveResult Tick(Tree sender)
    {
        Room room = GO.Find(sender.ActiveStringParameter).GetComponent<Room>();
        foreach(MobSpawner mobSpawner in room.manualMobs2)
        {
            // EmissionModule is a struct view onto the particle system, so assigning its rate on
            // the local copy still updates the system.
            ParticleSystem.EmissionModule emission = mobSpawner.GetComponent<ParticleSystem>().emission;

            emission.rate = sender.ActiveFloatParameter;
        }
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
