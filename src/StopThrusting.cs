/*
 * Sets the agent's thrust to a zero vector on each tick and succeeds at once, cancelling any
 * thrust direction.
 */
using UnityEngine;
using Behave.Runtime;

public class StopThrusting : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.SetThrustState(Vector3.zero);
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
