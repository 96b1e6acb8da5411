/*
 * Starts up a named portal object: sets its particle emission rate to the float parameter, starts
 * its loop if it has a portal component, and raises any child shield shell. If no object has that
 * name, nothing happens and the action still succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class StartParticles : AgentAction, IActionClass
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
			em.rate = new ParticleSystem.MinMaxCurve(sender.ActiveFloatParameter);
			EnemyPortal portal = enemyPortal.GetComponent<EnemyPortal>();
			if (portal != null)
				portal.StartLoop();
			EnemyShieldShell shell = enemyPortal.GetComponentInChildren<EnemyShieldShell>();
			if (shell != null){
				shell.ToggleShield(true);
			}
		}
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
