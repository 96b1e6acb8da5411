/*
 * Works like the forward-cone check but judges heading only. The target direction, in the
 * rigidbody's local space, has its height dropped before its angle to forward is compared with the
 * float parameter.
 */
using UnityEngine;
using Behave.Runtime;

public class TargetInYAngle : AgentAction, IActionClass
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
		Vector3 transformedVector = aiInterface.rb.gameObject.transform.InverseTransformDirection(t - aiInterface.rb.gameObject.transform.position);
		// Taking y from forward, which is zero, flattens the vector onto the local horizontal
		// plane, so pitch is ignored.
		float angle = Vector3.Angle(aimVector, new Vector3(transformedVector.x, aimVector.y, transformedVector.z));

		if (angle < sender.ActiveFloatParameter)
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
