/*
 * Deletes the blackboard entry whose key is the string parameter, then returns Success; it undoes
 * keys written by the Put actions.
 */
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RemoveField : AgentAction, IActionClass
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
		blackboard.Remove(sender.ActiveStringParameter);
		return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
