/*
 * Spawns a room's manual mobs one per tick, finding the room by the name in the string parameter.
 * The counter persists between ticks, so the action returns Running until every spawner has fired,
 * then resets the counter to zero and succeeds.
 */
using UnityEngine;
using Behave.Runtime;

public class SpawnManualMobs : AgentAction, IActionClass
{
	private int iteration = 0;

	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		Room room = GO.Find(sender.ActiveStringParameter).GetComponent<Room>();

		MobSpawner mobner = room.manualMobs[iteration];
		mobner.droppedMob = true;
		mobner.Spawn(false);

		ParticleSystem.EmissionModule em = mobner.GetComponent<ParticleSystem>().emission;
		em.rate = new ParticleSystem.MinMaxCurve(0f);

		iteration++;
		// With three spawners, the ticks return Running, Running, then Success.
		if (iteration < room.manualMobs.Length)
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
