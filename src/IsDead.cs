/*
 * A condition mirroring the agent's isDead flag: Success while dead and Failure while alive, with
 * no side effects.
 */
using Behave.Runtime;
using UnityEngine;

public class IsDead : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (this.aiInterface.isDead) {
			return BehaveResult.Success;
		} else {
			return BehaveResult.Failure;
		}
	}
	public void Reset(Tree sender) { }
}
