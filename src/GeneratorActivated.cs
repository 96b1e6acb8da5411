/*
 * A condition that succeeds while the Renderer on the agent's hull mesh is enabled and fails
 * otherwise; it changes nothing.
 */
using UnityEngine;
using Behave.Runtime;

public class GeneratorActivated : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		if (this.aiInterface.hullMesh.GetComponent<Renderer>().enabled) {
			return BehaveResult.Success;
		}
		return BehaveResult.Failure;
	}
	public void Reset(Tree sender) { }
}
