/*
 * Succeeds when the player fired either weapon within the last float-parameter seconds and this
 * agent lies within 30 degrees of the player's forward direction.
 */
using UnityEngine;
using Behave.Runtime;

public class IsPlayerFiring : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (Time.time - this.aiInterface.lastTimePlayerFired1 < sender.ActiveFloatParameter || Time.time - this.aiInterface.lastTimePlayerFired2 < sender.ActiveFloatParameter) {
			// The vector runs from the player to the agent, so the angle measures how far the
			// agent is off the player's aim.
			if (Vector3.Angle(this.aiInterface.transform.position - this.aiInterface.playerPos, this.aiInterface.playerFwd) <= 30f) {
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
