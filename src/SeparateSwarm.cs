/*
 * Adds a separation push to the agent's thrust: swarm members that are alive and within 20 units
 * each push the agent away with strength equal to the float parameter over the squared distance,
 * and the sum, converted to local space, is added to the current thrust state.
 */
using System;
using System.Collections.Generic;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class SeparateSwarm : AgentAction, IActionClass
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
        var swarm_rad = 20f;
        var sep_con = sender.ActiveFloatParameter;
        var sep_vel = Vector3.zero;
        var possibleSwarm = new List<IAIInterface> ();

        // Null and dead entries are skipped.
        foreach (IAIInterface b in aiInterface.swarm) {
            if (b != null && !b.isDead && Vector3.Distance (b.transform.position, aiInterface.transform.position) < swarm_rad) {
                possibleSwarm.Add (b);
            }
        }
        foreach (IAIInterface p in possibleSwarm) {

            var v = aiInterface.transform.position - p.transform.position;
            // E.g. a parameter of 8 and a neighbour 2 units away adds 8 / 4 = 2 along the away
            // direction.
            sep_vel += v.normalized * (sep_con / v.sqrMagnitude);
        }
        // A neighbour at the same position yields 0 times infinity, which is NaN, so the NaN test
        // skips such ticks; a zero push leaves thrust unchanged.
        if (sep_vel.magnitude != 0 && !Single.IsNaN (sep_vel.x)) {
            aiInterface.SetThrustState (aiInterface.thrustState + aiInterface.transform.InverseTransformDirection (sep_vel));
        }

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
