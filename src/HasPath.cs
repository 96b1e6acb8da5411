/*
 * Succeeds while PathToTarget has a path stored for the active context, using the same
 * prefix-plus-context key; PathCompleted reads that same entry and throws when it is missing.
 */
using UnityEngine;
using Behave.Runtime;

public class HasPath : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (this.blackboard.Fetch(PathToTarget.PATH_CONTEXT_PREFIX + sender.ActiveContext) != null) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
