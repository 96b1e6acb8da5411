/*
 * Clears the agent's primary fire state on each tick and succeeds at once, undoing StartShooting.
 */
using UnityEngine;
using Behave.Runtime;

public class StopShooting : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.Fire1State(false);
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
