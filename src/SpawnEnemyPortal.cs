/*
 * Creates an enemy portal under the World object, offset from the agent along its up axis by the
 * float parameter, and switches on any shield shell found in its children.
 */
using UnityEngine;
using Behave.Runtime;

public class SpawnEnemyPortal : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		// A radius of 0 places the portal at the agent's own position.
		float radius = sender.ActiveFloatParameter;

		Vector3 offset = aiInterface.transform.up*radius;

		GameObject enemyPortal = Prefabs.Fetch("EnemyPortal");
		enemyPortal.transform.parent = GO.Find("World").transform;
		enemyPortal.transform.position = aiInterface.transform.position + offset;
		EnemyShieldShell shell = enemyPortal.GetComponentInChildren<EnemyShieldShell>();
		if (shell != null){
			shell.ToggleShield(true);
		}
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
