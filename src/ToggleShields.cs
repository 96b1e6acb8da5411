/*
 * Switches the agent's shield shell on when the float parameter is exactly 1 and off for any other
 * value. The shell is looked up on the special mesh in Init and cached after it is found.
 */
using UnityEngine;
using Behave.Runtime;

public class ToggleShields : AgentAction, IActionClass
{
	private EnemyShieldShell shield = null;
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		if (shield == null && aiInterface.specialMesh != null) {
			shield = aiInterface.specialMesh.GetComponent<EnemyShieldShell>();
		}
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		if (shield != null) {
			shield.ToggleShield(sender.ActiveFloatParameter == 1.0f);
		}
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
