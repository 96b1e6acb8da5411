using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;


/// <summary>
/// To be used with PathToTarget - Parameters are target pos(blackboard) and output(Put into blackboard)
/// </summary>
public class NextPathToTarget : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	/// <summary>
	/// 2 Params - 1 - String for context key, 2 - Destination name
	/// </summary>
	/// <param name="sender">Sender.</param>
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (this.blackboard.Fetch(PathToTarget.PATH_CONTEXT_PREFIX + sender.ActiveContext) != null) {
			List<Pathnode> path = (List<Pathnode>)this.blackboard.Fetch(PathToTarget.PATH_CONTEXT_PREFIX + sender.ActiveContext);
			// Scans from the path's end, so it picks the farthest node with a clear line of sight.
			for (int i = path.Count - 1; i >= 0; i--) {
				Pathnode node = path[i];
				if (!Physics.Linecast(this.aiInterface.rb.gameObject.transform.position, node.GetPosition(), SUBGEN2.collisionLayers)) {
					this.blackboard.Put(sender.ActiveStringParameter, node.GetPosition());
					return BehaveResult.Success;
				}
			}
		}
		// Fails when there is no path, or when no node is visible.
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
