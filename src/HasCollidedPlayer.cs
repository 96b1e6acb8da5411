/*
 * A condition whose Tick fails on every call regardless of state, while Init and OnForward report
 * success as in the other actions.
 */
using UnityEngine;
using Behave.Runtime;

public class HasCollidedPlayer : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
