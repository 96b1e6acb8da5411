/*
 * A condition testing a bool on the blackboard under the string parameter, with the float
 * parameter choosing the expected value.
 */
using UnityEngine;
using Behave.Runtime;

public class IsFieldBool : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Parameter 1 requires the entry to exist and be true.
		if (sender.ActiveFloatParameter == 1f) {
			if (this.blackboard.Fetch(sender.ActiveStringParameter) != null && (bool)this.blackboard.Fetch(sender.ActiveStringParameter)) {
				return BehaveResult.Success;
			}
		} else {
			// Any other parameter value succeeds when the entry is false or missing, so an absent
			// key counts as false.
			if (this.blackboard.Fetch(sender.ActiveStringParameter) == null || !(bool)this.blackboard.Fetch(sender.ActiveStringParameter)) {
				return BehaveResult.Success;
			}
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
