/*
 * Marks the agent dead by setting its dead flag and succeeds; checks such as SwarmDead read that
 * flag.
 */
using UnityEngine;
using Behave.Runtime;

public class Suicide : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		aiInterface.isDead = true;
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
