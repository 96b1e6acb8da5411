/*
 * A perk exposes its ID, whether it is basic, and its GameObject.
 */
using UnityEngine;

public interface IPerk {
    string perkID { get; }
    bool basic { get; }
    GameObject gameObject { get; }
}
