/*
 * Writes true under the string parameter when a friend was hit by the player or this agent has
 * pending hits, consuming that signal, and always succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class PollMobHit : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Removing the key first makes the flag last for one tick only.
		this.blackboard.Remove(sender.ActiveStringParameter);
		if (this.aiInterface.friendWasHitByPlayer) {
			this.blackboard.Put(sender.ActiveStringParameter, true);
			this.aiInterface.friendWasHitByPlayer = false;

		} else if (this.aiInterface.hits.Count > 0) {
			this.blackboard.Put(sender.ActiveStringParameter, true);
			this.aiInterface.hits.Clear();
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
