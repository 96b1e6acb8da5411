/*
 * An action whose every hook succeeds, so a tree can use it as a leaf that always succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class Success : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
