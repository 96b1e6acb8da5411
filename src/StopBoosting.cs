/*
 * Mirrors the boosting start: Init turns boosting off and, for a non-empty string parameter,
 * writes false under that blackboard key; Tick only succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class StopBoosting : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		aiInterface.BoostState(false);
		if (sender.ActiveStringParameter.Length > 0)
			blackboard.Put(sender.ActiveStringParameter, false);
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
