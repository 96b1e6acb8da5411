/*
 * Stores the float parameter as a Single on the blackboard under the key in the string parameter
 * and succeeds; readers such as RollHull cast the value back to Single.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class PutFieldFloat : AgentAction, IActionClass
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
		blackboard.Put (sender.ActiveStringParameter, sender.ActiveFloatParameter);
		return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
