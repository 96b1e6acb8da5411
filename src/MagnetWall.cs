/*
 * Thrusts the agent toward the first downward sensor hit within 300 units and can add a horizontal
 * push toward a blackboard position. It returns Success even when no surface is found and no
 * thrust is set.
 */
using System;
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

public class MagnetWall : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Find surface to move to
		List<RaycastHit> hits = this.aiInterface.PollProximitySensor(SensorDensity.DOWN_ONLY, 300f);
		if (hits.Count > 0) {
			// The direction is converted to local space, matching the local vectors built below.
			Vector3 dir = this.aiInterface.transform.InverseTransformDirection((hits[0].point - this.aiInterface.transform.position).normalized);
			float dist = Vector3.Distance(this.aiInterface.transform.position, hits[0].point);
			// The float parameter acts as a divisor: 30 units away with parameter 3 gives speed
			// 10, so the push shrinks as the agent closes in.
			float speed = dist / sender.ActiveFloatParameter;

			if (sender.ActiveStringParameter == null || sender.ActiveStringParameter.Trim().Length == 0) {
				this.aiInterface.SetThrustState(dir * speed);
			} else {
				// The entry must hold a Vector3; its local offset, with y dropped and then
				// normalized, adds a push of unit length.
				Vector3 moveTo = (Vector3)this.blackboard.Fetch(sender.ActiveStringParameter);
				Vector3 localVel = this.aiInterface.transform.InverseTransformDirection(moveTo - this.aiInterface.transform.position);
				Vector3 downDirVec = new Vector3(localVel.x, 0f, localVel.z).normalized;

				Vector3 walkingVec = Vector3.zero;
				this.aiInterface.SetThrustState((dir * speed) + downDirVec + walkingVec);
			}
		}

		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
