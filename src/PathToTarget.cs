/*
 * Builds an A* path between the pathnode nearest the agent and the pathnode nearest a target
 * position. It caches the path on the blackboard under PATH_CONTEXT_PREFIX plus the active
 * context, where HasPath and PathCompleted read it. GetNearest supplies both end nodes.
 */
using UnityEngine;
using Behave.Runtime;
using System.Collections.Generic;

/// <summary>
/// Used with NextPathToTarget
/// </summary>
public class PathToTarget : AgentAction, IActionClass {
	/// <summary>
	/// This is public so the other path actions build the same key, and paths for different
	/// contexts are kept apart.
	/// </summary>
	public const string PATH_CONTEXT_PREFIX = "pathWithContext";

	private const float PATHNODE_OVERLAP_RADIUS = 10f;
	public bool OnForward(Tree sender) {
	return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
	return BehaveResult.Success;
	}
	/// <summary>
	/// Context, Target
	/// </summary>
	/// <param name="sender">Sender.</param>
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// The path is computed only when nothing is cached for this context, so later ticks
		// succeed at once and do not recompute it as the target moves.
		if (this.blackboard.Fetch(PATH_CONTEXT_PREFIX + sender.ActiveContext) == null) {
			Collider first = this.GetNearest(this.aiInterface.rb.gameObject.transform.position);
			// The string parameter must name a blackboard entry holding a Vector3.
			Collider second = this.GetNearest((Vector3)this.blackboard.Fetch(sender.ActiveStringParameter));
			if (first != null && second != null) {
				// The parent object of the found collider carries the Pathnode.
				Pathnode start = first.transform.parent.gameObject.GetComponent<Pathnode>();
				Pathnode end = second.transform.parent.gameObject.GetComponent<Pathnode>();

				AStarSearch searcher = new AStarSearch(start, end, false);
				List<Pathnode> path = searcher.GetPath();
				// A path of one node or none is not stored and yields Failure, so the next tick
				// tries again.
				if (path.Count > 1) {
					this.blackboard.Put(PATH_CONTEXT_PREFIX + sender.ActiveContext, path);
					return BehaveResult.Success;
				}
			}
			return BehaveResult.Failure;
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }

	/// <summary>
	/// Returns the closest pathnode collider within 10 units that has a clear line from origin, or
	/// null if none does. With nodes at 4 and 7 units and the first one blocked, the one at 7 is
	/// returned.
	/// </summary>
	private Collider GetNearest(Vector3 origin) {
		Collider[] cols = Physics.OverlapSphere(origin, PathToTarget.PATHNODE_OVERLAP_RADIUS, SUBGEN2.pathnodeCollisionLayers);
		Collider toRet = null;
		float shortestDist = float.MaxValue;
		foreach (Collider col in cols) {
			if (!Physics.Linecast(origin, col.gameObject.transform.position, SUBGEN2.collisionLayers)) {
				float dist = Vector3.Distance(origin, col.gameObject.transform.position);
				if (dist < shortestDist) {
					shortestDist = dist;
					toRet = col;
				}
			}
		}
		return toRet;
	}
}
