/*
 * Adds a persistent world shake for player one on each tick, passing the float parameter through,
 * and always succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class PersistShake : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		this.aiInterface.AddPersistentShake(PlayerID.ONE, sender.ActiveFloatParameter, ShakeType.WORLD);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
