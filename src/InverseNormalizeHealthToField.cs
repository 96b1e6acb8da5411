/*
 * Stores the fraction of health missing, scaled by the float parameter, under the string
 * parameter, and always succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class InverseNormalizeHealthToField : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		float percent = this.aiInterface.health / this.aiInterface.maxHealth;
		// Health 25 of 100 with parameter 8 gives (1 - 0.25) * 8 = 6, and full health gives 0.
		float val = (1f - percent) * sender.ActiveFloatParameter;
		this.blackboard.Put(sender.ActiveStringParameter, val);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
