/*
 * Calls PollSeePlayer with the float parameter and -1 for both remaining arguments, where
 * PollPlayerCone passes a parsed value and 20, and then succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class PollPlayer : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		this.aiInterface.PollSeePlayer(sender.ActiveFloatParameter, -1f, -1f);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
