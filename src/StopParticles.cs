/*
 * Shuts down a named portal object: zeroes its particle emission, stops its loop if it has a
 * portal component, and lowers any child shield shell. If no object has that name, nothing happens
 * and the action still succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class StopParticles : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		GameObject enemyPortal = GO.Find(sender.ActiveStringParameter);
		if (enemyPortal != null) {
			ParticleSystem.EmissionModule em = enemyPortal.GetComponent<ParticleSystem>().emission;
			em.rate = new ParticleSystem.MinMaxCurve(0f);
			EnemyPortal portal = enemyPortal.GetComponent<EnemyPortal>();
			if (portal != null)
				portal.StopLoop();
			EnemyShieldShell shell = enemyPortal.GetComponentInChildren<EnemyShieldShell>();
			if (shell != null){
				shell.ToggleShield(false);
			}
		}
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
