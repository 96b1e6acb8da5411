using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the pathnode graph: the shortest chain of linked nodes from start to goal, measured by the
/// distances between their positions. Locked nodes are passed through only when passLocked is set.
/// </summary>
public class AStarSearch {
    private Pathnode _start;
    private Pathnode _goal;
    private bool _passLocked;

    public AStarSearch(Pathnode start, Pathnode goal, bool passLocked) {
        _start = start;
        _goal = goal;
        _passLocked = passLocked;
    }

    /// <summary>
    /// The nodes from start to goal, both included; just the start when they are the same node, and
    /// empty when no path joins them.
    /// </summary>
    public List<Pathnode> GetPath() {
        Dictionary<Pathnode, Pathnode> cameFrom = new Dictionary<Pathnode, Pathnode>();
        Dictionary<Pathnode, float> cost = new Dictionary<Pathnode, float> { { _start, 0f } };
        HashSet<Pathnode> closed = new HashSet<Pathnode>();
        List<Pathnode> open = new List<Pathnode> { _start };
        while (open.Count > 0) {
            Pathnode current = open[0];
            foreach (Pathnode n in open) {
                if (cost[n] + Estimate(n) < cost[current] + Estimate(current)) {
                    current = n;
                }
            }
            if (current == _goal) {
                List<Pathnode> path = new List<Pathnode> { current };
                while (cameFrom.TryGetValue(current, out current)) {
                    path.Insert(0, current);
                }
                return path;
            }
            open.Remove(current);
            closed.Add(current);
            foreach (Pathnode next in current.neighbours) {
                if (next == null || closed.Contains(next) || (!_passLocked && next.GetLocked())) {
                    continue;
                }
                float c = cost[current] + Vector3.Distance(current.GetPosition(), next.GetPosition());
                float known;
                if (!cost.TryGetValue(next, out known) || c < known) {
                    cost[next] = c;
                    cameFrom[next] = current;
                    if (!open.Contains(next)) {
                        open.Add(next);
                    }
                }
            }
        }
        return new List<Pathnode>();
    }

    private float Estimate(Pathnode node) {
        return Vector3.Distance(node.GetPosition(), _goal.GetPosition());
    }
}
