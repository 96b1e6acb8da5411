/*
 * Picks a random pathnode collider within the float-parameter radius that is hidden from the
 * player, meaning a linecast from the player to it hits the collision layers, and stores its
 * position under the string-parameter key. Returns Failure when no such node is drawn.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class SetTargetAsRandomCover : AgentAction, IActionClass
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
            Collider curr = null;
            // Makes as many random draws, with repeats, as colliders were found; the loop index
            // itself is not used to pick.
            for(int i = possibleTargets.Length - 1; i >= 0; i--)
            {
                curr = possibleTargets[UnityEngine.Random.Range(0, possibleTargets.Length)];
                if(Physics.Linecast(aiInterface.playerPos, curr.transform.position, SUBGEN2.collisionLayers))
                {
                    // The first hidden draw wins and ends the search.
                    blackboard.Put(sender.ActiveStringParameter, curr.transform.position);
                    return BehaveResult.Success;
                }
            }
        }

        return BehaveResult.Failure;
    }

    public void Reset(Tree sender) { }
}
