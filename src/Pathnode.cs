using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the navigation graph; its collider sits on a child on the Pathnode layer. Rooms are
/// pathnodes too, linked into a graph of rooms.
/// </summary>
public class Pathnode : MonoBehaviour {
    public List<Pathnode> neighbours = new List<Pathnode>();

    /// <summary>
    /// Links both ways; a link that exists already is not added again.
    /// </summary>
    public void ConnectWith(Pathnode other) {
        if (!neighbours.Contains(other)) {
            neighbours.Add(other);
        }
        if (!other.neighbours.Contains(this)) {
            other.neighbours.Add(this);
        }
    }

    public Vector3 GetPosition() {
        return transform.position;
    }

    /// <summary>
    /// A locked node cannot be passed through. A plain node never is; Room overrides this.
    /// </summary>
    public virtual bool GetLocked() {
        return false;
    }
}
