/*
 * Performs the same test as IsFieldBool but reads through FetchPerm instead of Fetch; it succeeds
 * when the stored bool matches the value chosen by the float parameter.
 */
using UnityEngine;
using Behave.Runtime;

public class IsPermBool : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Parameter 1 needs an existing entry that holds true.
		if (sender.ActiveFloatParameter == 1f) {
			if (this.blackboard.FetchPerm(sender.ActiveStringParameter) != null && (bool)this.blackboard.FetchPerm(sender.ActiveStringParameter)) {
				return BehaveResult.Success;
			}
		} else {
			// For any other value, a missing entry is treated as false and succeeds.
			if (this.blackboard.FetchPerm(sender.ActiveStringParameter) == null || !(bool)this.blackboard.FetchPerm(sender.ActiveStringParameter)) {
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
