/*
 * Sets the emission rate of every ParticleSystem in a Room's manualMobs to the float parameter.
 */
using UnityEngine;
using Behave.Runtime;

public class PortalManualMobs : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// The Room comes from the object that GO.Find returns for the string parameter.
		Room room = GO.Find(sender.ActiveStringParameter).GetComponent<Room>();
		foreach (var spawner in room.manualMobs) {
			var emission = spawner.GetComponent<ParticleSystem>().emission;
			// The emission module is a struct, yet setting rate on the copy updates the particle
			// system, so no write-back is needed.
			emission.rate = sender.ActiveFloatParameter;
		}
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
