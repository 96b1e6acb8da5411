/*
 * Thrusts away from a blackboard Vector3 target while steering clear of nearby geometry. Each rear
 * proximity hit within 15 units adds a push away from its hit point. The sum of these pushes is
 * added to the local unit direction away from the target before the thrust is set.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

public class ThrustAwayFromTarget : AgentAction, IActionClass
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

		List<RaycastHit> sensores = aiInterface.PollProximitySensor(SensorDensity.BACK, 15 /*Polling distance for emergency thrust*/);
		Vector3 ret = Vector3.zero;

		foreach (RaycastHit sensor in sensores) {
			Vector3 vectorBetween = aiInterface.rb.gameObject.transform.position - sensor.point;
			Vector3 vectorBetweenNormalizedAndTransformed = aiInterface.rb.gameObject.transform.InverseTransformDirection(vectorBetween.normalized);

			// The push falls off with squared distance: a float parameter of 8 and a hit 2 units
			// away add a push of magnitude 2.
			ret += vectorBetweenNormalizedAndTransformed * (sender.ActiveFloatParameter/vectorBetween.sqrMagnitude);
		}


		aiInterface.SetThrustState(aiInterface.rb.gameObject.transform.InverseTransformDirection((aiInterface.rb.gameObject.transform.position - t).normalized) + ret);

		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
