/*
 * Snaps the agent onto a stored RaycastHit, such as the one GetNearestWallTarget writes, offset
 * from the surface point along its normal by the float parameter.
 */
using UnityEngine;
using Behave.Runtime;

public class PlaceOnWallTarget : AgentAction, IActionClass {
	public bool OnForward(Tree sender) {
		return true;
	}
	public global::Behave.Runtime.BehaveResult Init(Tree sender) {
		return BehaveResult.Success;
	}
	public global::Behave.Runtime.BehaveResult Tick(Tree sender) {
		// The string parameter must name an entry holding a RaycastHit.
		RaycastHit hit = (RaycastHit)this.blackboard.Fetch(sender.ActiveStringParameter);
		this.aiInterface.transform.position = hit.point + hit.normal * sender.ActiveFloatParameter;
		this.aiInterface.transform.rotation = Quaternion.LookRotation(hit.normal);
		// Adds 90 degrees of local pitch after facing the normal; with the zero roll that
		// LookRotation gives, this turns the up axis onto the surface normal.
		this.aiInterface.transform.localRotation = Quaternion.Euler(this.aiInterface.transform.localRotation.eulerAngles.x + 90f, this.aiInterface.transform.localRotation.eulerAngles.y, this.aiInterface.transform.localRotation.eulerAngles.z);
		return BehaveResult.Success;
	}
	public void Reset(Tree sender) { }
}
