using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

/// <summary>
/// Chooses one random pathnode collider within the float-parameter radius and, if nothing in the
/// collision layers lies between the agent and it, stores its position under the string-parameter
/// key and succeeds. Only a single draw is made per tick, so a blocked pick or an empty search
/// returns Failure.
/// </summary>
public class SetTargetAsRandomPathnode : AgentAction, IActionClass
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
        Collider[] possibleTargets = Physics.OverlapSphere(aiInterface.transform.position, sender.ActiveFloatParameter, SUBGEN2.pathnodeCollisionLayers);

        if(possibleTargets.Length > 0)
        {
            Collider curr = possibleTargets[UnityEngine.Random.Range(0, possibleTargets.Length)];
            // Here the line of sight starts at the agent, not the player, and a clear line is
            // required.
            if(!Physics.Linecast(aiInterface.transform.position, curr.transform.position, SUBGEN2.collisionLayers))
            {
                blackboard.Put(sender.ActiveStringParameter, curr.transform.position);
                return BehaveResult.Success;
            }
        }

        return BehaveResult.Failure;
    }

    public void Reset(Tree sender) { }
}
