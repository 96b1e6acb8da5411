/*
 * Sets the agent's primary fire state on every tick and succeeds at once; StopShooting clears that
 * state.
 */
using UnityEngine;
using Behave.Runtime;

public class StartShooting : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.Fire1State(true);
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
