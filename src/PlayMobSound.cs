/*
 * Plays one of the agent's sounds, picked by the float parameter, and always succeeds.
 */
using UnityEngine;
using Behave.Runtime;

/// <summary>
/// 1 - Alert
/// 2 - Fire
/// 3 - Special
/// </summary>
public class PlayMobSound : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Values are compared exactly, so anything other than 1, 2 or 3 plays nothing, and at most
		// one of the separate checks can match.
		if (sender.ActiveFloatParameter == 1) {
			this.aiInterface.PlayAlertSound();
		}
		if (sender.ActiveFloatParameter == 2) {
			this.aiInterface.PlayFireSound();
		}
		if (sender.ActiveFloatParameter == 3) {
			this.aiInterface.PlaySpecialSound();
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
