/*
 * Links this agent into a swarm with nearby dynamic bodies. Candidates found in a sphere are
 * paired with this agent, then every member of its swarm list is made to list every other member.
 * Tick always returns Success.
 */
using System;
using UnityEngine;
using Behave.Runtime;

public class GatherSwarm : AgentAction, IActionClass {
	/// <summary>
	/// Parameters:
	/// 1 Float - Range
	/// </summary>
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// The radius comes from the float parameter, and only colliders with a non-kinematic
		// rigidbody other than the agent's own are considered.
		Collider[] cols = Physics.OverlapSphere(this.aiInterface.transform.position, sender.ActiveFloatParameter);
		foreach (Collider col in cols) {
			if (col != null && col.attachedRigidbody != null && !col.attachedRigidbody.isKinematic && col.attachedRigidbody != aiInterface.rb) {
				// A blank or whitespace string parameter switches matching from a case-insensitive
				// name substring to the Enemies tag.
				bool stringparam = sender.ActiveStringParameter.Trim().Length > 0;
				bool condition = false;
				if (stringparam) {
					condition = col.attachedRigidbody.name.ToLower().Contains(sender.ActiveStringParameter.ToLower());
				} else {
					condition = col.attachedRigidbody.gameObject.tag == "Enemies";
				}
				// Only candidates whose own swarm is empty join, so a mob already in a swarm is
				// not pulled into a second one.
				if (condition && col.attachedRigidbody.gameObject.GetComponent<MobAgent>().aiInterface.swarm.Count == 0) {
					aiInterface.swarm.Add(col.attachedRigidbody.gameObject.GetComponent<MobAgent>().aiInterface);
					col.attachedRigidbody.gameObject.GetComponent<MobAgent>().aiInterface.swarm.Add(aiInterface);
				}
			}
		}

		// This pass links the members to each other. If A gathered B and C, then B and C each list
		// only A, and this pass adds C to B and B to C.
		foreach (var inner in aiInterface.swarm) {
			foreach (var outer in aiInterface.swarm) {
				if (inner != outer) {
					if (!(inner.swarm.Contains(outer))) {
						inner.swarm.Add(outer);
					}
					if (!(outer.swarm.Contains(inner))) {
						outer.swarm.Add(inner);
					}
				}
			}
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
