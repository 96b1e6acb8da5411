/*
 * Plays the agent's explosion effect and sound. If a player last hit the agent, it also shakes
 * that player's screen, using the float parameter as the radius.
 */
using UnityEngine;
using Behave.Runtime;

public class Splode : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		float explodeRadius = sender.ActiveFloatParameter;
		aiInterface.SpawnMinisplosm();
		aiInterface.PlaySplodeSound();
		if (aiInterface.lastPlayerHitBy != PlayerTypes.NONE)
			aiInterface.ScreenShake(aiInterface.lastPlayerHitBy, explodeRadius, 0.15f, ShakeType.EXPLODE);
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
