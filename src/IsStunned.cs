/*
 * Rolls pending hits for a stun and reports whether a stun time is stored under the string
 * parameter.
 */
using UnityEngine;
using Behave.Runtime;

/// <summary>
/// If it has been hit and the stun chance rolls, stores the stun time at stringParameter
/// </summary>
public class IsStunned : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Pending hits are consumed here: each one gets a roll until one succeeds, and the list is
		// cleared whether or not a stun landed.
		if (this.aiInterface.hits.Count > 0) {
			foreach (var hit in this.aiInterface.hits) {
				// A stunChance of 0.3 succeeds on about 30% of rolls, and the stun time is then
				// drawn between the hit's min and max.
				if (hit.stunChance > 0 && Random.Range(0f, 1f) < hit.stunChance) {
					float time = Random.Range(hit.stunTimeMin, hit.stunTimeMax);
					this.blackboard.Put(sender.ActiveStringParameter, time);
					this.aiInterface.OnStunned(true);
					break;
				}
			}
			this.aiInterface.hits.Clear();
		}
		// Success lasts while the key holds a value, including one stored on an earlier tick;
		// otherwise OnStunned(false) runs on every tick.
		if (this.blackboard.Fetch(sender.ActiveStringParameter) != null) {
			return BehaveResult.Success;
		}
		this.aiInterface.OnStunned(false);
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
