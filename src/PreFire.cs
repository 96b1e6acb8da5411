/*
 * Behaviour-tree action that turns the agent's pre-fire effect on when the float parameter equals
 * exactly 1 and off for any other value, then succeeds.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class PreFire : AgentAction, IActionClass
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
        aiInterface.PreFireFX(sender.ActiveFloatParameter == 1);
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
