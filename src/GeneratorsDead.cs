/*
 * A condition over a list of IAIInterface stored on the blackboard under the string parameter; it
 * succeeds only when every non-null entry is dead.
 */
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;

/// <summary>
/// Given a list of IAIInterface components, 
/// </summary>
public class GeneratorsDead : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		List<IAIInterface> interfaces = (List<IAIInterface>)this.blackboard.Fetch(sender.ActiveStringParameter);
		foreach (var inter in interfaces) {
			// Null entries are skipped, so an empty or all-null list yields Success, and the first
			// living entry ends the scan with Failure.
			if (inter != null && (!inter.isDead)) {
				return BehaveResult.Failure;
			}
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
