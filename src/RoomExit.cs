using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An opening of a room: the exit transform (facing out of the room) and the map-mesh vertices
/// that outline it, plus what generation attaches there: a door, a blocker, the exit's pathnode
/// (or its placeholder id) and the exit it joins.
/// </summary>
[Serializable]
public class RoomExit {
    public GameObject exit;
    public List<int> vertices = new List<int>();
    public GameObject door;
    public GameObject blockedExit;
    public GameObject pathnode;
    public int pathnodePlaceholderId;

    // Not serialized: exits refer to each other, and the link is made at generation.
    [NonSerialized]
    public RoomExit connectingExit;
}
