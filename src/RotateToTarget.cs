/*
 * Turns the agent's body so its local forward faces a Vector3 stored on the blackboard under the
 * string parameter, sending RotateState a unit axis scaled by an easing factor, or zero once
 * within 5 degrees.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RotateToTarget : AgentAction, IActionClass
{
    private const float STOP_ANGLE = 5f;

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
        // A blank key skips the tick entirely, leaving the last rotation state in place.
        if (sender.ActiveStringParameter.Trim().Length > 0)
        {
            Vector3 currTarget = (Vector3)blackboard.Fetch(sender.ActiveStringParameter);
            Single angle = Vector3.Angle(Vector3.forward, aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position));

            if (angle > STOP_ANGLE)
            {
                Single angleMult = 1f;
                Single rotSpeed = sender.ActiveFloatParameter;
                if (angle < rotSpeed)
                {
                    // E.g. 20 degrees off with a parameter of 40 gives half strength; at 40 or
                    // more it stays 1.
                    angleMult = angle / rotSpeed;
                }

                // The cross product of forward and the local direction gives the axis that turns
                // one toward the other.
                Vector3 cross = Vector3.Cross(Vector3.forward, aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position));
                aiInterface.RotateState(cross.normalized * angleMult);
            }
            else
            {
                aiInterface.RotateState(Vector3.zero);
            }
        }

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
