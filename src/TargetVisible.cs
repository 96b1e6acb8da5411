/*
 * Succeeds when a line from the rigidbody to the blackboard Vector3 target hits nothing on the
 * shared collision layers, and fails when anything blocks that line.
 */
using UnityEngine;
using Behave.Runtime;

public class TargetVisible : AgentAction, IActionClass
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

		if(!Physics.Linecast(aiInterface.rb.gameObject.transform.position, t, SUBGEN2.collisionLayers))
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
