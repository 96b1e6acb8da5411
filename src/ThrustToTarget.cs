/*
 * Thrusts toward a blackboard Vector3 target while avoiding obstacles. Each front proximity hit
 * within 15 units adds a push away from its hit point. The sum of these pushes is added to the
 * local unit direction to the target.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

public class ThrustToTarget : AgentAction, IActionClass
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

		List<RaycastHit> sensores = aiInterface.PollProximitySensor(SensorDensity.FRONT, 15 /*Polling distance for emergency thrust*/);
		Vector3 ret = Vector3.zero;

		foreach (RaycastHit sensor in sensores) {
			Vector3 vectorBetween = aiInterface.rb.gameObject.transform.position - sensor.point;
			Vector3 vectorBetweenNormalizedAndTransformed = aiInterface.rb.gameObject.transform.InverseTransformDirection(vectorBetween.normalized);

			ret += vectorBetweenNormalizedAndTransformed * (sender.ActiveFloatParameter/vectorBetween.sqrMagnitude);
		}


		// The target direction is normalized before it is converted to local space, so the base
		// thrust has length 1 and only the avoidance term can push the total beyond that.
		aiInterface.SetThrustState(aiInterface.rb.gameObject.transform.InverseTransformDirection((t - aiInterface.rb.gameObject.transform.position).normalized) + ret);

		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
