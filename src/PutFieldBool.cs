/*
 * Stores a bool on the blackboard under the key in the string parameter: true only when the float
 * parameter equals exactly 1, false otherwise; always succeeds.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class PutFieldBool : AgentAction, IActionClass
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
		blackboard.Put (sender.ActiveStringParameter, sender.ActiveFloatParameter == 1);
		return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
