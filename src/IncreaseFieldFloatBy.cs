/*
 * Adds the float parameter to the float stored under the string parameter; for example, 2.5 plus
 * 0.5 stores 3.
 */
using UnityEngine;
using Behave.Runtime;

public class IncreaseFieldFloatBy : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// The entry must already hold a boxed float, because a missing entry or another numeric
		// type makes the unboxing cast throw.
		this.blackboard.Put(sender.ActiveStringParameter, (float)this.blackboard.Fetch(sender.ActiveStringParameter) + sender.ActiveFloatParameter);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
