using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of rooms grown from one root room. rooms holds the root room and the containers of the
/// rooms added to it; unusedExits the exits left open, which loops and other clusters may join.
/// </summary>
public class Cluster : MonoBehaviour {
    public List<GameObject> rooms = new List<GameObject>();
    public List<RoomExit> unusedExits = new List<RoomExit>();
}
