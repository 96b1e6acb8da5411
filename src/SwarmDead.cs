/*
 * Counts swarm members that are non-null and not dead, and succeeds when that count is below the
 * float parameter. For example, a parameter of 2 with one member alive succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class SwarmDead : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		int countAlive = 0;
		foreach (IAIInterface obj in aiInterface.swarm) {
			if (obj != null && !obj.isDead)
				countAlive++;
		}
		if (countAlive < sender.ActiveFloatParameter)
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
