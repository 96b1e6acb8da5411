/*
 * Reads a Vector3 target from the blackboard key named by the string parameter. Succeeds when the
 * target's distance from the agent's rigidbody is at least the float parameter, counting equality
 * as success.
 */
using UnityEngine;
using Behave.Runtime;

public class TargetDistanceGreaterThan : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		object bbdata = blackboard.Fetch(sender.ActiveStringParameter);
		Vector3 t = (Vector3)bbdata;

		if (Vector3.Distance(t, aiInterface.rb.gameObject.transform.position) >= sender.ActiveFloatParameter)
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
