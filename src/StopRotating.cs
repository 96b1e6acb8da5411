/*
 * Clears the agent's rotation input by passing a zero vector, then succeeds at once on every tick.
 */
using UnityEngine;
using Behave.Runtime;

public class StopRotating : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.RotateState(Vector3.zero);
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
