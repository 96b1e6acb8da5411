/*
 * Sets the agent's invincible flag from the float parameter and always succeeds.
 */
using Behave.Runtime;
using UnityEngine;

public class Invincible : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Only exactly 1 turns the flag on; any other value turns it off.
		this.aiInterface.invincible = sender.ActiveFloatParameter == 1f;
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
