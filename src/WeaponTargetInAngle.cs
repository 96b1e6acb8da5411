/*
 * Succeeds when the blackboard target lies within the float parameter's angle of the aim. The aim
 * is the weapon mesh's forward in the agent's local space when that mesh is present, and plain
 * local forward otherwise.
 */
using UnityEngine;
using Behave.Runtime;

public class WeaponTargetInAngle : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		object bbdata = blackboard.Fetch(sender.ActiveStringParameter);
		Vector3 t = (Vector3)bbdata;

		Vector3 aimVector = Vector3.forward;
		if (aiInterface.weaponMesh != null)
			aimVector = aiInterface.transform.InverseTransformDirection(aiInterface.weaponMesh.forward);
		float angle = Vector3.Angle(aimVector, aiInterface.rb.gameObject.transform.InverseTransformDirection(t - aiInterface.rb.gameObject.transform.position));

		if (angle < sender.ActiveFloatParameter)
			return BehaveResult.Success;
		else
			return BehaveResult.Failure;
	}

	public void Reset (Tree sender)
	{

	}
}
