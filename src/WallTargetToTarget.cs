/*
 * Reads a RaycastHit stored under the first comma-separated key and writes its hit point as a
 * Vector3 under the second key, the form the target checks read.
 */
using UnityEngine;
using Behave.Runtime;

public class WallTargetToTarget : AgentAction, IActionClass
{
	public bool OnForward (Tree sender) {
		return true;
	}

	public BehaveResult Init (Tree sender) {
		return BehaveResult.Success;
	}

	public BehaveResult Tick (Tree sender)
	{
		string[] parms = sender.ActiveStringParameter.Split(',');
		string fromBlackboard = parms[0];
		string toBlackboard = parms[1];

		RaycastHit fromVector = (RaycastHit)blackboard.Fetch(fromBlackboard);

		blackboard.Put(toBlackboard, fromVector.point);
		 
		return BehaveResult.Success;
	}

	public void Reset (Tree sender)
	{

	}
}
