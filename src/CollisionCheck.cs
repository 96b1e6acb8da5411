using System.Linq;
using UnityEngine;

/// <summary>
/// Tests a room being placed against the level built so far.
/// </summary>
public static class CollisionCheck {
    /// <summary>
    /// True when the box around the room's main mesh touches a solid collider on SUBGEN2's collision
    /// layers that belongs neither to the room nor to one of the ignored objects.
    /// </summary>
    public static bool Intersects(Room room, GameObject[] ignore) {
        Transform mesh = room.mainMesh.transform;
        Bounds b = room.mainMesh.GetComponent<MeshFilter>().sharedMesh.bounds;
        Vector3 half = Vector3.Scale(b.extents, mesh.lossyScale);
        half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
        foreach (Collider c in Physics.OverlapBox(mesh.TransformPoint(b.center), half, mesh.rotation, SUBGEN2.collisionLayers)) {
            if (!c.isTrigger && !c.transform.IsChildOf(room.transform) && !ignore.Any(g => c.transform.IsChildOf(g.transform))) {
                return true;
            }
        }
        return false;
    }
}
