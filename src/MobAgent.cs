using Behave.Runtime;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// A mob's mind, beside its chassis: it holds the chassis' aiInterface (from the frame it is made, as
/// other mobs' actions may ask for it) and its own blackboard, hands them to the actions of its tree
/// and ticks the tree every SPerf.fAI_RATE seconds (every frame at 0). reinforcements are the pools
/// that it calls help from.
/// </summary>
public class MobAgent : View {
    [Inject(SPerf.fAI_RATE)]
    public ISetting<float> aiRate { get; set; }

    public MobPoolName[] reinforcements;
    /// <summary>The designed tree that this mob runs, by its name in the library.</summary>
    public string treeName;
    /// <summary>This mob's own instance of its designed tree.</summary>
    public Tree tree;

    private IAIInterface _aiInterface;
    public IAIInterface aiInterface { get { return _aiInterface ?? (_aiInterface = GetComponent<IAIInterface>()); } }
    [HideInInspector]
    public Blackboard blackboard;

    private float _lastTick = float.NegativeInfinity;

    protected override void Awake() {
        blackboard = new Blackboard();
        if (!string.IsNullOrEmpty(treeName)) {
            tree = Library.InstantiateTree(treeName);
        }
        base.Awake();
    }

    private void Update() {
        if (tree == null || aiInterface == null || Time.time - _lastTick < aiRate.val) {
            return;
        }
        _lastTick = Time.time;
        foreach (IActionClass action in tree.actions) {
            AgentAction agentAction = action as AgentAction;
            if (agentAction != null) {
                agentAction.aiInterface = aiInterface;
                agentAction.blackboard = blackboard;
            }
        }
        tree.Tick();
    }
}
