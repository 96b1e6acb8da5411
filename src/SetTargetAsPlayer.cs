/*
 * Writes a predicted player position to the blackboard key in the string parameter: position plus
 * velocity times the float parameter as lead time, so velocity (4,0,0) with 0.5 puts the target 2
 * units ahead.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class SetTargetAsPlayer : AgentAction, IActionClass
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
        blackboard.Put(sender.ActiveStringParameter, aiInterface.playerPos + aiInterface.playerVel * sender.ActiveFloatParameter);
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
