/*
 * Knocks loose nearby armor: each kinematic rigidbody within the float-parameter radius of the
 * agent whose name contains "armor" in any letter case, other than the agent's own body, is made
 * dynamic, pushed away by an explosion force, and flagged for team damage.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class ReleaseArmor : AgentAction, IActionClass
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
        Collider[] objectsInRange = Physics.OverlapSphere (aiInterface.transform.position, sender.ActiveFloatParameter);

        foreach(Collider c in objectsInRange)
        {
            // The kinematic test means a piece is released only once, since it is no longer
            // kinematic afterwards.
            if(c.attachedRigidbody != null && c.attachedRigidbody.isKinematic && c.attachedRigidbody != aiInterface.rb && c.attachedRigidbody.name.ToLower().Contains("armor"))
            {
                c.attachedRigidbody.isKinematic = false;
                // Force 100 centred on the agent with a falloff radius of 30, independent of the
                // search radius.
                c.attachedRigidbody.AddExplosionForce (100f, aiInterface.transform.position, 30f);
                // Requires a ModuleHull_View somewhere on the body or its children.
                c.attachedRigidbody.gameObject.GetComponentInChildren<ModuleHull_View>().teamDamage = true;
            }
        }

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
