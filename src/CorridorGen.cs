using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Joins exits: a corridor is a room whose mesh is a tube from one exit's opening to another's;
/// a flange's openings are welded onto the exits it joins.
/// </summary>
public class CorridorGen {

    private BiomeGen biomeGen;

    public CorridorGen(BiomeSettings biomeSettings, SUBGEN2Config subgenConfig, BiomeGen biomeGen) {
        this.biomeGen = biomeGen;
    }

    /// <summary>
    /// Makes a corridor room under parent from start's opening to end's, its exits facing back into
    /// the two rooms, and joins the exits and the rooms to it. A corridor that would cut through the
    /// level is dropped. result.boolValue tells whether the corridor was made.
    /// </summary>
    public IEnumerator Generate(RoomExit start, RoomExit end, GameObject parent, Boxed result) {
        GameObject go = new GameObject("corridor");
        go.transform.parent = parent.transform;
        go.transform.position = (start.exit.transform.position + end.exit.transform.position) * 0.5f;
        Room corridor = go.AddComponent<Room>();
        corridor.isClusterCorridor = true;
        corridor.zAlignedExit = AddExit(corridor, start);
        corridor.otherExits.Add(AddExit(corridor, end));

        // The tube joins the two openings ring to ring, each vertex of the start's to the end's vertex
        // on the same side of the corridor, so that it does not twist.
        corridor.mainMesh = new GameObject("mainMesh");
        corridor.mainMesh.layer = LayerMask.NameToLayer("Environment");
        corridor.mainMesh.transform.SetParent(go.transform, false);
        List<Vector3> verts = Ring(start, corridor.mainMesh.transform);
        int n = verts.Count;
        verts.AddRange(Ring(end, corridor.mainMesh.transform));
        int m = verts.Count - n;
        // Of the ways to pair the rings in turn, forwards or backwards, the one whose pairs lie nearest.
        System.Func<int, int> side = Enumerable.Range(0, m).SelectMany(k => new System.Func<int, int>[] { i => n + (k + i) % m, i => n + (k + m - i % m) % m })
            .OrderBy(f => Enumerable.Range(0, n).Sum(i => (verts[f(i)] - verts[i]).sqrMagnitude)).FirstOrDefault();
        List<int> tris = new List<int>();
        for (int i = 0; i < n && m > 0; i++) {
            int a0 = i, a1 = (i + 1) % n, b0 = side(a0), b1 = side(a1);
            tris.AddRange(new[] { a0, a1, b1, a0, b1, b0 });
        }
        Mesh mesh = new Mesh();
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        corridor.mainMesh.AddComponent<MeshFilter>().sharedMesh = mesh;
        corridor.zAlignedExit.vertices = Enumerable.Range(0, n).ToList();
        corridor.otherExits[0].vertices = Enumerable.Range(n, m).ToList();

        corridor.mapMesh = new GameObject("mapMesh");
        corridor.mapMesh.layer = LayerMask.NameToLayer("Map");
        corridor.mapMesh.transform.SetParent(go.transform, false);
        corridor.mapMesh.AddComponent<MeshFilter>().mesh = MakeVerticesUnique(Object.Instantiate(mesh));
        corridor.mapMesh.AddComponent<MeshRenderer>();

        //Yield execution here so that we don't slow down the main thread too much
        yield return null;

        if (CollisionCheck.Intersects(corridor, new GameObject[] { start.room.mainMesh, end.room.mainMesh })) {
            Object.DestroyImmediate(go);
            result.boolValue = false;
            yield break;
        }
        corridor.mainMesh.AddComponent<MeshCollider>();
        corridor.biomeGen = biomeGen;
        start.connectingExit = corridor.zAlignedExit;
        corridor.zAlignedExit.connectingExit = start;
        end.connectingExit = corridor.otherExits[0];
        corridor.otherExits[0].connectingExit = end;
        corridor.ConnectWith(start.room);
        corridor.ConnectWith(end.room);
        result.boolValue = true;
    }

    /// <summary>
    /// An exit of the corridor where other is, facing out of the corridor into other's room.
    /// </summary>
    private static RoomExit AddExit(Room corridor, RoomExit other) {
        GameObject exit = new GameObject("exit");
        exit.transform.parent = corridor.transform;
        exit.transform.position = other.exit.transform.position;
        exit.transform.rotation = Quaternion.LookRotation(-other.exit.transform.forward, other.exit.transform.up);
        return new RoomExit { exit = exit, room = corridor };
    }

    /// <summary>
    /// The vertices of the exit's opening, in world space.
    /// </summary>
    private static IEnumerable<Vector3> WorldRing(RoomExit exit) {
        Vector3[] verts = exit.room.mainMesh.GetComponent<MeshFilter>().sharedMesh.vertices;
        return exit.vertices.Select(i => exit.room.mainMesh.transform.TransformPoint(verts[i]));
    }

    /// <summary>
    /// The vertices of the exit's opening, in the space of the given transform.
    /// </summary>
    private static List<Vector3> Ring(RoomExit exit, Transform space) {
        return WorldRing(exit).Select(p => space.InverseTransformPoint(p)).ToList();
    }

    /// <summary>
    /// Moves each vertex of exit's opening onto the nearest vertex of target's opening, in the main
    /// mesh of exit's room and, with includeMap, in its map mesh too. The meshes changed are the
    /// room's own copies.
    /// </summary>
    public static void AlignVertices(RoomExit exit, RoomExit target, bool includeMap) {
        Vector3[] points = WorldRing(target).ToArray();
        Weld(exit.room.mainMesh, exit.vertices, points);
        if (includeMap) {
            Weld(exit.room.mapMesh, exit.vertices, points);
        }
    }

    private static void Weld(GameObject meshObject, List<int> indices, Vector3[] points) {
        Mesh mesh = meshObject.GetComponent<MeshFilter>().mesh;
        Vector3[] verts = mesh.vertices;
        foreach (int i in indices) {
            Vector3 p = meshObject.transform.TransformPoint(verts[i]);
            verts[i] = meshObject.transform.InverseTransformPoint(points.OrderBy(t => (t - p).sqrMagnitude).First());
        }
        mesh.vertices = verts;
    }

    /// <summary>
    /// Gives each triangle its own three vertices, so that a colour set on a vertex shows on one
    /// triangle only. The mesh given is changed and returned.
    /// </summary>
    public static Mesh MakeVerticesUnique(Mesh mesh) {
        Vector3[] verts = mesh.vertices;
        int[] tris = mesh.triangles;
        mesh.vertices = tris.Select(i => verts[i]).ToArray();
        mesh.triangles = Enumerable.Range(0, tris.Length).ToArray();
        return mesh;
    }
}
