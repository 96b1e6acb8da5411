using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sight point in a room: when a player sees it, the room's map shows the part of its map mesh
/// that lies inside the visnode's collider (mapVerts), or the whole map mesh when all is set.
/// </summary>
public class Visnode : MonoBehaviour {
    /// <summary>
    /// Every visnode that has run Start, in that order. OnStart walks this list.
    /// </summary>
    private static List<Visnode> _all = new List<Visnode>();

    public bool all;
    [HideInInspector]
    public List<int> mapVerts = new List<int>();

    /// <summary>
    /// Gathers each visnode's map vertices, one visnode per step. Rooms must be placed first.
    /// </summary>
    public static IEnumerator OnStart() {
        for (int i = 0; i < _all.Count; ++i) {
            _all[i].FindMapVerts();
            yield return null;
        }
    }

    private void Start() {
        _all.Add(this);
    }

    private void OnDestroy() {
        _all.Remove(this);
    }

    /// <summary>
    /// The indices of the room's map-mesh vertices that lie inside this visnode's collider box.
    /// </summary>
    private void FindMapVerts() {
        mapVerts.Clear();
        if (all) {
            return;
        }
        GameObject mapMesh = GetComponentInParent<Room>().mapMesh;
        Bounds box = GetComponent<Collider>().bounds;
        Vector3[] verts = mapMesh.GetComponent<MeshFilter>().sharedMesh.vertices;
        for (int i = 0; i < verts.Length; i++) {
            Vector3 p = mapMesh.transform.TransformPoint(verts[i]);
            if (box.ClosestPoint(p) == p) {
                mapVerts.Add(i);
            }
        }
    }
}
