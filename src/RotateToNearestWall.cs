/*
 * Steers the agent's body so its local down axis points at a RaycastHit point read from the
 * blackboard, passing a turn axis to RotateState. The axis is the cross product of local down and
 * the local direction to the hit, normalized, and its length is scaled down once the angle drops
 * below the float parameter so the last degrees ease in.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RotateToNearestWall : AgentAction, IActionClass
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
        // The key in the string parameter must hold a RaycastHit.
        Vector3 currTarget = ((RaycastHit)blackboard.Fetch(sender.ActiveStringParameter)).point;

        // Acts only while the hit point is more than 5 units away; closer than that, the rotation
        // state is left as it was.
        if(Vector3.Distance(aiInterface.transform.position, currTarget) > STOP_ANGLE)
        {
            Single angle = Vector3.Angle(-Vector3.up, aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position));

            if(angle > STOP_ANGLE)
            {
                Single angleMult = 1f;
                Single rotSpeed = sender.ActiveFloatParameter;
                if(angle < rotSpeed)
                {
                    // E.g. 10 degrees off with a parameter of 30 scales the turn to one third; at
                    // or above 30 it stays at full strength.
                    angleMult = angle / rotSpeed;
                }
                
                Vector3 cross = Vector3.Cross(-Vector3.up, aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position));
                aiInterface.RotateState(cross.normalized * angleMult);
            }
            else
            {
                // Within 5 degrees the turn is zeroed.
                aiInterface.RotateState(Vector3.zero);
            }   
        }

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
