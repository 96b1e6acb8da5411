/*
 * Shared base that gives tree actions the agent's AI interface and blackboard.
 */
using UnityEngine;
using Behave.Runtime;

public class AgentAction {
	public IAIInterface aiInterface;
	public Blackboard blackboard;
}
