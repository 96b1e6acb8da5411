/*
 * Yaw-only variant of turning toward a blackboard Vector3: the angle ignores the target's height,
 * and only the y component of the turn axis is passed to RotateState, or zero once within 5
 * degrees.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RotateYToTarget : AgentAction, IActionClass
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
        Vector3 currTarget = (Vector3)blackboard.Fetch(sender.ActiveStringParameter);

        Vector3 target = aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position);
        // Replacing y with forward's y, which is 0, projects the direction onto the local
        // horizontal plane before measuring.
        Single angle = Vector3.Angle(Vector3.forward, new Vector3(target.x, Vector3.forward.y, target.z));

        if(angle > STOP_ANGLE)
        {
            Single angleMult = 1f;
            Single rotSpeed = sender.ActiveFloatParameter;
            if(angle < rotSpeed)
            {
                // E.g. 15 degrees off with a parameter of 45 gives one third strength.
                angleMult = angle / rotSpeed;
            }
            
            Vector3 cross = Vector3.Cross(Vector3.forward, aiInterface.rb.gameObject.transform.InverseTransformDirection(currTarget - aiInterface.rb.gameObject.transform.position));
            // Normalizing keeps only the sign of cross.y, giving plus or minus the easing factor;
            // if cross.y is 0 the vector stays zero.
            aiInterface.RotateState(new Vector3(0f, cross.y, 0f).normalized * angleMult);
        }
        else
        {
            aiInterface.RotateState(Vector3.zero);
        }   

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
