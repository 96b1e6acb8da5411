using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds auto-aim targets with overlap and line-of-sight checks.
/// </summary>
public class AutoAimer : IAutoAimer {
    /// <summary>
    /// NEAREST returns the closest target, SHALLOWEST the one closest to the aim direction, ALL
    /// every target found, nearest first.
    /// </summary>
    public enum AutoAimMode {
        NEAREST,
        SHALLOWEST,
        ALL
    }

    /// <summary>
    /// angle is the cone's full width, so 360 searches all round. Returns null when nothing is
    /// found.
    /// </summary>
    public Transform[] AutoAim(Vector3 origin, Vector3 direction, float range, float angle, Transform ignore, int colLayers, int aaLayers, AutoAimMode mode = AutoAimMode.NEAREST) {
        Transform best = null;
        float bestScore = float.MaxValue;
        var all = new List<KeyValuePair<float, Transform>>();
        foreach (Collider col in Physics.OverlapSphere(origin, range, aaLayers)) {
            Transform target = col.transform.RootMinusOne();
            if (target == ignore) continue;
            Vector3 centre = col.bounds.center;
            float a = Vector3.Angle(direction, centre - origin);
            if (a > angle / 2) continue;
            // Seen only when nothing, or the target itself, is first on the line to it.
            RaycastHit hit;
            if (Physics.Linecast(origin, centre, out hit, colLayers) && hit.collider.transform.RootMinusOne() != target) continue;
            float score = mode == AutoAimMode.SHALLOWEST ? a : Vector3.Distance(origin, centre);
            if (mode == AutoAimMode.ALL && !all.Exists(p => p.Value == target)) all.Add(new KeyValuePair<float, Transform>(score, target));
            if (score < bestScore) {
                best = target;
                bestScore = score;
            }
        }
        if (mode == AutoAimMode.ALL) {
            all.Sort((x, y) => x.Key.CompareTo(y.Key));
            return all.Count == 0 ? null : all.ConvertAll(p => p.Value).ToArray();
        }
        return best == null ? null : new Transform[] { best };
    }
}
