/*
 * Succeeds when the last node of the stored path for the active context is in line of sight and
 * within float-parameter distance of the agent's rigidbody.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;


public class PathCompleted : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Needs a path already stored by PathToTarget; a missing entry leaves path null, and Count
		// then throws.
		List<Pathnode> path = (List<Pathnode>)this.blackboard.Fetch(PathToTarget.PATH_CONTEXT_PREFIX + sender.ActiveContext);
		Pathnode node = path[path.Count - 1];
		if (!Physics.Linecast(this.aiInterface.rb.gameObject.transform.position, node.GetPosition(), SUBGEN2.collisionLayers) 
			&& Vector3.Distance(this.aiInterface.rb.gameObject.transform.position, node.GetPosition()) <= sender.ActiveFloatParameter) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
