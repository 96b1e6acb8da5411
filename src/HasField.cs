/*
 * A condition that succeeds when the blackboard holds any non-null value under the string
 * parameter, whatever its type, and fails when the key is missing or null.
 */
using UnityEngine;
using Behave.Runtime;

public class HasField : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (this.blackboard.Fetch(sender.ActiveStringParameter) != null) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
