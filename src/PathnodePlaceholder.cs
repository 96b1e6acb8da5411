using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pathnode saved as data in a room: its position local to the room's main mesh and the ids of
/// its neighbours. The id is the placeholder's index in the room's list.
/// </summary>
[Serializable]
public class PathnodePlaceholder {
    public int id;
    public Vector3 localPosition;
    public List<int> neighbours = new List<int>();
}
