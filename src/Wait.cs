/*
 * A timer: on its first tick it stores the start time under the string parameter plus a suffix. It
 * fails on every tick until the wait has elapsed, then removes that start time and succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class Wait : AgentAction, IActionClass
{
	private const string WAIT_BEGIN = "_wait_begin";

	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		if (blackboard.Fetch(sender.ActiveStringParameter + WAIT_BEGIN) == null) {
			blackboard.Put(sender.ActiveStringParameter + WAIT_BEGIN, Time.time);
		}

		float waitAmt = sender.ActiveFloatParameter;
		// A float stored under the bare key overrides the float parameter as the wait length.
		if (blackboard.Fetch(sender.ActiveStringParameter) != null) {
			waitAmt = (float)blackboard.Fetch(sender.ActiveStringParameter);
		}

		float elapsedTime = Time.time - (float)blackboard.Fetch(sender.ActiveStringParameter + WAIT_BEGIN);
		if (elapsedTime >= waitAmt) {
			blackboard.Remove(sender.ActiveStringParameter + WAIT_BEGIN);
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
