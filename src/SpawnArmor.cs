/*
 * Spawns an armor mob around the agent. A container parented to the agent's rigidbody sets the yaw
 * from a blackboard angle. A spawn marker is placed inside it by a blackboard height and the
 * float-parameter distance. The marker is then pushed onto a sphere around a point 6.5 units above
 * the agent, aimed at that point, and spawned.
 */
using UnityEngine;
using Behave.Runtime;

public class SpawnArmor : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		float radius = 6.5f;

		// The string parameter holds two comma-separated blackboard keys, height first and angle
		// second; each must hold a boxed float.
		string[] parameters = sender.ActiveStringParameter.Split(',');

		float mobHeight = (float)blackboard.Fetch(parameters[0]);
		float mobAngle = (float)blackboard.Fetch(parameters[1]);
		float mobDist = sender.ActiveFloatParameter;

		GameObject armorContainer = new GameObject("armorContainer");
		armorContainer.transform.parent = aiInterface.rb.transform;
		armorContainer.transform.position = aiInterface.transform.position;
		armorContainer.transform.localRotation = Quaternion.Euler( 0, mobAngle, 0);

		GameObject mob = Prefabs.Fetch("MobSpawn");
		mob.transform.parent = armorContainer.transform;
		mob.transform.localPosition = new Vector3(0f, mobHeight, mobDist);
		// The marker ends at distance mobDist from the raised center, along its current direction
		// from it, plus up to 0.025 of random jitter per axis.
		mob.transform.position = aiInterface.transform.position + aiInterface.transform.up*radius + (mob.transform.position - (aiInterface.transform.position + aiInterface.transform.up*radius)).normalized * mobDist + new Vector3(Random.Range(-0.025f, 0.025f), Random.Range(-0.025f, 0.025f), Random.Range(-0.025f, 0.025f));
		mob.transform.rotation = Quaternion.LookRotation(aiInterface.transform.position + aiInterface.transform.up*radius - mob.transform.position);
		mob.transform.localRotation = Quaternion.Euler(-mob.transform.localRotation.eulerAngles.x, 0, 0);

		MobSpawner mobSpawner = mob.GetComponent<MobSpawner>();
		mobSpawner.prefabName = "ArmorMob";
		mobSpawner.Spawn(false);

		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
