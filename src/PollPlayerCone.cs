/*
 * Runs the same poll as PollPlayer, but with a second argument parsed from the string parameter
 * and 20 as the third.
 */
using UnityEngine;
using Behave.Runtime;
using System.Globalization;

public class PollPlayerCone : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// Invariant culture makes "1.5" parse the same in any locale, and text that is not a
		// number throws a FormatException.
		this.aiInterface.PollSeePlayer(sender.ActiveFloatParameter, float.Parse(sender.ActiveStringParameter, CultureInfo.InvariantCulture), 20f);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
