/*
 * Succeeds when a blackboard Vector3 target lies within the float parameter's angle, in degrees,
 * of the rigidbody's forward axis. The direction to the target is converted into local space first
 * so it can be compared with local forward.
 */
using UnityEngine;
using Behave.Runtime;

public class TargetInAngle : AgentAction, IActionClass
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

		Vector3 aimVector = Vector3.forward;
		float angle = Vector3.Angle(aimVector, aiInterface.rb.gameObject.transform.InverseTransformDirection(t - aiInterface.rb.gameObject.transform.position));

		if (angle < sender.ActiveFloatParameter)
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
