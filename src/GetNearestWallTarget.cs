/*
 * Finds the closest sensor hit on a surface without a rigidbody within the float-parameter range
 * and stores that RaycastHit under the string parameter.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

public class GetNearestWallTarget : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Find surface to move to
		List<RaycastHit> hits = this.aiInterface.PollProximitySensor(SensorDensity.ALL, sender.ActiveFloatParameter);
		RaycastHit hit = new RaycastHit();
		float shortestDist = float.MaxValue;
		foreach (RaycastHit h in hits) {
			// Hits on rigidbody colliders, or on colliders whose tag contains nospawn in any case,
			// are skipped.
			if (h.collider.attachedRigidbody == null && (!h.collider.tag.ToLower().Contains("nospawn"))) {
				float dist = Vector3.Distance(this.aiInterface.transform.position, h.point);
				if (dist < shortestDist) {
					shortestDist = dist;
					hit = h;
				}
			}
		}
		// With no qualifying hit, a default RaycastHit is stored and Success is still returned.
		blackboard.Put(sender.ActiveStringParameter, hit);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
