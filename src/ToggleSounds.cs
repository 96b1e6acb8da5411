/*
 * Enables the agent's sounds when the float parameter is exactly 1.0 and disables them for any
 * other value, then succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class ToggleSounds : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.soundEnabled = sender.ActiveFloatParameter == 1.0f;
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
