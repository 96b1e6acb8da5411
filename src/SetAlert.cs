/*
 * Sets the agent's alert flag to true when the float parameter equals exactly 1 and to false for
 * any other value; always succeeds.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class SetAlert : AgentAction, IActionClass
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
        aiInterface.isAlert = sender.ActiveFloatParameter == 1;
        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
