using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An opening of a room: the exit transform (facing out of the room) and the vertices that outline
/// it (the room's main and map meshes list them alike), plus what generation attaches there: the
/// room, a door, a blocker, the exit's pathnode (or its placeholder id) and the exit it joins.
/// </summary>
[Serializable]
public class RoomExit {
    public GameObject exit;
    public List<int> vertices = new List<int>();
    public GameObject door;
    public GameObject blockedExit;
    public GameObject pathnode;
    public int pathnodePlaceholderId;

    // Not serialized: exits refer to each other and to their room, and the links are made at
    // generation.
    [NonSerialized]
    public RoomExit connectingExit;
    [NonSerialized]
    public Room room;
}
