/*
 * Spawns rolled reinforcements at a room's second spawner list, one spawner per tick. The names
 * come from the agent's first reinforcement pool and are rolled on the first tick. The action
 * returns Running until every spawner has been visited.
 */
using UnityEngine;
using Behave.Runtime;

public class SpawnManualMobs2 : AgentAction, IActionClass
{
	private int iteration = 0;

	private System.Collections.Generic.List<string> mobNames;

	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		Room room = GO.Find(sender.ActiveStringParameter).GetComponent<Room>();

		// The roll runs once per pass, when the counter is zero. The rounded float parameter is
		// passed twice after the pool, followed by the spawner count.
		if (iteration == 0) {
			MobPoolName[] reinforcements = aiInterface.transform.gameObject.GetComponent<MobAgent>().reinforcements;
			MobPoolName mobPoolName = reinforcements[0];
			mobNames = SL0Wrapper.RollMob(mobPoolName, Mathf.RoundToInt(sender.ActiveFloatParameter), Mathf.RoundToInt(sender.ActiveFloatParameter), room.manualMobs2.Length, 0f);
		}

		MobSpawner mobner = room.manualMobs2[iteration];

		// If the roll returned fewer names than there are spawners, the extra spawners spawn
		// nothing but are still counted and have their emission zeroed.
		if (iteration < mobNames.Count) {	
			mobner.prefabName = mobNames[iteration];
			mobner.droppedMob = true;
			mobner.Spawn(false);
		}

		ParticleSystem.EmissionModule em = mobner.GetComponent<ParticleSystem>().emission;
		em.rate = new ParticleSystem.MinMaxCurve(0f);

		iteration++;
		if (iteration < room.manualMobs2.Length)
			return BehaveResult.Running;
		else {
			iteration = 0;
			return BehaveResult.Success;
		}
	}

	public void Reset (Tree sender)
	{

	}
}
