/*
 * A condition that alternates between Success and Failure every float-parameter seconds. It keeps
 * its state and last flip time on the blackboard under keys built from the string parameter, so
 * switches with different strings run independently.
 */
using Behave.Runtime;
using UnityEngine;

public class IntervalSwitch : AgentAction, IActionClass {
	private const string INTERVAL_SWITCH = "_interval_switch";
	private const string INTERVAL_SWITCH_TIME = "_interval_switch_time";
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// A value of -1 disables the switch so that it always succeeds.
		if (sender.ActiveFloatParameter == -1f) {
			return BehaveResult.Success;
		}
		// On the first tick the switch starts in the on state, timed from now.
		if (this.blackboard.Fetch(sender.ActiveStringParameter + INTERVAL_SWITCH) == null) {
			this.blackboard.Put(sender.ActiveStringParameter + INTERVAL_SWITCH, true);
			this.blackboard.Put(sender.ActiveStringParameter + INTERVAL_SWITCH_TIME, Time.time);
		}
		float last = (float)this.blackboard.Fetch(sender.ActiveStringParameter + INTERVAL_SWITCH_TIME);
		float diff = Time.time - last;
		// With an interval of 2 started at t=10, the result is Success until t=12 and Failure
		// until t=14. The flip time is reset to the current time, not advanced by the interval.
		if (diff >= sender.ActiveFloatParameter) {
			this.blackboard.Put(sender.ActiveStringParameter + INTERVAL_SWITCH, !(bool)this.blackboard.Fetch(sender.ActiveStringParameter + INTERVAL_SWITCH));
			this.blackboard.Put(sender.ActiveStringParameter + INTERVAL_SWITCH_TIME, Time.time);
		}
		if ((bool)this.blackboard.Fetch(sender.ActiveStringParameter + INTERVAL_SWITCH)) {
			return BehaveResult.Success;
		} else {
			return BehaveResult.Failure;
		}
	}
	public void Reset(Tree sender) { }
}
