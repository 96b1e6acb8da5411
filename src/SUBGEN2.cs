using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level generator, held by the level scene (menus have none, so GET is null there). From its
/// seed it grows the biome's clusters of rooms under world, joins each cluster to the one before by
/// a corridor, sets the way out in an open exit of the last cluster, closes the other exits that
/// lead nowhere, lays and links the rooms' pathnodes, then hands the level to SL0Wrapper, which
/// spawns it. rooms lists every room of the generated level. The ships and mobs spawned into the
/// level, kept under the context's object, go with it.
/// </summary>
public class SUBGEN2 : MonoBehaviour {
    public static SUBGEN2 GET { get; private set; }

    /// <summary>The layers of the level's geometry, which block sight and the placing of rooms.</summary>
    public static LayerMask collisionLayers { get { return LayerMask.GetMask("Default", "Environment"); } }
    /// <summary>The layer of the pathnodes' colliders.</summary>
    public static LayerMask pathnodeCollisionLayers { get { return LayerMask.GetMask("Pathnode"); } }

    public int seed;
    public SUBGEN2Config config;
    public BiomeSettings biome;

    [HideInInspector]
    public GameObject world;
    /// <summary>The prefab names of the rooms picked so far, so that layouts repeat as little as possible.</summary>
    [HideInInspector]
    public List<string> usedRoomNames = new List<string>();
    [HideInInspector]
    public Room[] rooms;

    private Stopwatch _sw = new Stopwatch();

    private void Awake() {
        GET = this;
    }

    private void OnDestroy() {
        foreach (IChassis_Mediator chassis in FindObjectsOfType<MonoBehaviour>().OfType<IChassis_Mediator>()) {
            Destroy(chassis.transform.gameObject);
        }
    }

    private IEnumerator Start() {
        // The layout draws from Rand's own generator, which nothing else draws from meanwhile.
        Random.InitState(seed);
        Rand.InitState(seed);
        SL0Wrapper.OnPreGenerate();
        SL0Wrapper.SetLoadingPercentage(0f);
        _sw.Start();

        world = new GameObject("World");
        world.transform.SetParent(transform, false);
        BiomeGen biomeGen = new BiomeGen();
        ClusterGen clusterGen = new ClusterGen(biome, config, biomeGen, this);
        CorridorGen corridorGen = new CorridorGen(biome, config, biomeGen);

        Cluster last = null;
        // An open exit of the last cluster, at random.
        RoomExit OpenExit() => last != null && last.unusedExits.Count > 0 ? last.unusedExits[Rand.R(0, last.unusedExits.Count)] : null;
        for (int i = 0; i < biome.numClusters; i++) {
            // A cluster after the first grows clusterDistance beyond an open exit of the one before,
            // facing it, and a corridor joins that exit to its root room.
            RoomExit from = OpenExit();
            Vector3 position = from == null ? world.transform.position : from.exit.transform.position + from.exit.transform.forward * biome.clusterDistance;
            Boxed made = new Boxed();
            yield return Steps(clusterGen.GenerateCluster(position, from, made));
            Cluster cluster = (Cluster)made.otherValue;
            // A root room that could not be placed leaves its parent exit, null, among the open ones.
            cluster.unusedExits.Remove(null);
            if (cluster.rooms.Count == 0) {
                DestroyImmediate(cluster.gameObject);
                continue;
            }
            if (from != null) {
                Boxed joined = new Boxed();
                yield return Steps(corridorGen.Generate(from, cluster.rooms[0].GetComponent<Room>().zAlignedExit, world, joined));
                if (joined.boolValue) {
                    last.unusedExits.Remove(from);
                }
            }
            yield return Steps(clusterGen.GenerateClusterLoops(cluster));
            last = cluster;
            SL0Wrapper.SetLoadingPercentage(50f * (i + 1) / biome.numClusters);
        }

        // The way out lies where a next cluster would grow: an open exit of the last cluster holds the
        // biome's exit portal, turned as that exit faces.
        RoomExit way = OpenExit();
        if (way != null) {
            Instantiate(biome.exitPortal, way.exit.transform);
        }

        // Any other exit that leads nowhere is closed by the biome's blocker, set in its opening and
        // turned as that exit faces, and made solid, so that no path leads out through it either.
        foreach (Room r in world.GetComponentsInChildren<Room>().Where(r => r.isRoom)) {
            foreach (RoomExit exit in r.otherExits.Append(r.zAlignedExit).Where(e => e.connectingExit == null && e != way)) {
                exit.blockedExit = Instantiate(biome.blocker, exit.exit.transform);
            }
            r.AddBlockedExitColliders();
        }

        // Rooms are laid out at unit scale; the finished level is scaled as a whole.
        world.transform.localScale = Vector3.one * config.worldScale;
        rooms = world.GetComponentsInChildren<Room>();
        foreach (Room r in rooms) {
            // Props, kept off while the rooms were placed, are solid from here on, so paths go round them.
            r.EnablePropColliders();
            yield return Steps(r.AddPathnodes(config.pathnodeGridSize, config.pathnodeSize));
        }
        SL0Wrapper.SetLoadingPercentage(75f);
        foreach (Room r in rooms) {
            yield return Steps(r.LinkPathnodes(config.pathnodeLinkSize));
        }
        // Joined rooms meet across a gap, so the pathnodes of two joined exits are linked directly.
        foreach (Room r in rooms) {
            foreach (RoomExit exit in r.otherExits.Append(r.zAlignedExit)) {
                if (exit.connectingExit != null) {
                    exit.pathnode.GetComponent<Pathnode>().ConnectWith(exit.connectingExit.pathnode.GetComponent<Pathnode>());
                }
            }
        }
        SL0Wrapper.SetLoadingPercentage(100f);

        // One frame lets the rooms, visnodes and spawners made last run Start before the spawning.
        yield return null;
        SL0Wrapper.OnPostGenerate();
    }

    /// <summary>
    /// Runs a generation coroutine, giving the frame back only once a frame's share of loading time
    /// (from SL0Wrapper.loadFps) is spent.
    /// </summary>
    private IEnumerator Steps(IEnumerator steps) {
        while (steps.MoveNext()) {
            if (_sw.Elapsed.TotalSeconds > 1f / SL0Wrapper.loadFps) {
                _sw.Restart();
                yield return steps.Current;
            }
        }
    }
}
