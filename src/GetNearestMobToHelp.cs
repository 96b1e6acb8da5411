/*
 * Picks the Enemies-tagged mob within the float-parameter radius that is missing the most health
 * and is visible and unshielded. It then stores a point behind that mob under the string
 * parameter.
 */
using System;
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

/// <summary>
/// Get the most damaged enemy mob within floatParameter radius to help and store the pos at stringParameter
/// </summary>
public class GetNearestMobToHelp : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Clearing first means a tick that finds no mob leaves the key empty rather than a stale
		// point, since the action returns Success either way.
		this.blackboard.Remove(sender.ActiveStringParameter);
		IAIInterface nearest = null;
		// Starting below zero lets an undamaged mob (gap 0) still be chosen, and the strict
		// comparison keeps the first of equal gaps.
		float maxhealthdiff = -1f;
		Collider[] cols = Physics.OverlapSphere(this.aiInterface.transform.position, sender.ActiveFloatParameter);
		foreach (var col in cols) {
			if (col.attachedRigidbody != null && col.attachedRigidbody.tag == "Enemies" && !col.attachedRigidbody.gameObject.name.ToLower().Contains("reactor") && !col.attachedRigidbody.gameObject.name.ToLower().Contains("trap")) {
				IAIInterface temp = col.attachedRigidbody.gameObject.GetComponent<MobAgent>().aiInterface;
				if (temp != this.aiInterface && temp.maxHealth - temp.health > maxhealthdiff) {
					// Mobs whose special mesh carries an EnemyShieldShell are passed over.
					if (temp.specialMesh == null || temp.specialMesh.gameObject.GetComponent<EnemyShieldShell>() == null) {
						if (!Physics.Linecast(this.aiInterface.rb.gameObject.transform.position, temp.transform.position, SUBGEN2.collisionLayers)) {
							maxhealthdiff = temp.maxHealth - temp.health;
							nearest = temp;
						}
					}
				}
			}
		}
		if (nearest != null) {
			// The point is five units back along the mob's forward: a mob at (0,0,10) facing +z
			// gives (0,0,5).
			this.blackboard.Put(sender.ActiveStringParameter, nearest.transform.position - nearest.transform.forward * 5);
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
