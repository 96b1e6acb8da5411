/*
 * Thrusts along local forward, adding a repulsion from each front proximity hit within 15 units so
 * the agent bends away from obstacles ahead. The float parameter scales that repulsion.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

public class ThrustForward : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{

		List<RaycastHit> sensores = aiInterface.PollProximitySensor(SensorDensity.FRONT, 15 /*Polling distance for emergency thrust*/);
		Vector3 ret = Vector3.zero;

		foreach (RaycastHit sensor in sensores) {
			Vector3 vectorBetween = aiInterface.rb.gameObject.transform.position - sensor.point;
			Vector3 vectorBetweenNormalizedAndTransformed = aiInterface.rb.gameObject.transform.InverseTransformDirection(vectorBetween.normalized);

			// Each hit adds its unit away-vector scaled by the parameter over the squared
			// distance, so a hit 1 unit away pushes four times harder than one 2 units away.
			ret += vectorBetweenNormalizedAndTransformed * (sender.ActiveFloatParameter/vectorBetween.sqrMagnitude);
		}

		aiInterface.SetThrustState(Vector3.forward + ret);

		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
