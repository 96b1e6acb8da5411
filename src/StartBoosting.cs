/*
 * Turns boosting on in Init rather than Tick. When the string parameter is non-empty, it also
 * records true under that blackboard key; Tick only succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class StartBoosting : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		aiInterface.BoostState(true);
		if (sender.ActiveStringParameter.Length > 0)
			blackboard.Put(sender.ActiveStringParameter, true);
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
