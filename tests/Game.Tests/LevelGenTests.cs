using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGenTests : SceneTest {
    /// <summary>The 4 vertices of an opening, around its centre.</summary>
    static readonly Vector3[] Ring = { new Vector3(2, 2, 0), new Vector3(2, -2, 0), new Vector3(-2, -2, 0), new Vector3(-2, 2, 0) };

    static GameObject Child(GameObject parent, string name, Vector3 at = default) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>The room's main mesh and its map mesh, a renderer's.</summary>
    static void Meshes(Room room, List<Vector3> verts, int[] tris) {
        room.mainMesh = Child(room.gameObject, "mainMesh");
        room.mainMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = verts.ToArray(), triangles = tris };
        room.mapMesh = Child(room.gameObject, "mapMesh");
        room.mapMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = verts.ToArray(), triangles = tris };
        room.mapMesh.AddComponent<MeshRenderer>();
    }

    static void TriggerBox(GameObject go, float size) {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
    }

    /// <summary>
    /// A room prefab as its art holds it: a box of 10 with a trigger volume, meshes, a visnode, a
    /// lamp, a mob spawner, an event mob, crate and door, and an opening on each face in faces.
    /// </summary>
    static GameObject RoomPrefab(string name, params Vector3[] faces) {
        var prefab = Resources.Load<GameObject>("Rooms/" + name);
        var room = prefab.AddComponent<Room>();
        TriggerBox(prefab, 10f);
        var verts = new List<Vector3>();
        foreach (float x in new[] { -5f, 5f }) foreach (float y in new[] { -5f, 5f }) foreach (float z in new[] { -5f, 5f }) verts.Add(new Vector3(x, y, z));
        foreach (Vector3 f in faces) {
            var exit = new RoomExit { exit = Child(prefab, "exit", f * 5f) };
            exit.exit.transform.localRotation = Quaternion.LookRotation(f);
            foreach (var c in Ring) {
                exit.vertices.Add(verts.Count);
                verts.Add(f * 5f + exit.exit.transform.localRotation * c);
            }
            if (f == faces[0]) room.zAlignedExit = exit; else room.otherExits.Add(exit);
        }
        Meshes(room, verts, new int[0]);
        var vis = Child(prefab, "visnode");
        TriggerBox(vis, 10.5f);
        vis.AddComponent<Visnode>();
        Child(prefab, "lamp").AddComponent<EnableOnRoomEnter>();
        foreach (var (spawner, at) in new[] { ("mob", -3f), ("eventMob", 3f) }) {
            var mob = Child(prefab, spawner, new Vector3(0f, at, 0f)).AddComponent<MobSpawner>();
            mob.chassisType = ChassisType.SHIP;
            mob.prefabName = "ArmorMob";
            mob.auto = spawner == "mob";
        }
        var crate = Child(prefab, "crate", new Vector3(3f, 0f, 0f));
        crate.AddComponent<LootBoxLocked>();
        var shell = Child(crate, "shell");
        shell.AddComponent<MeshRenderer>();
        shell.AddComponent<EnemyShieldShell>();
        Child(Child(prefab, "door"), "panel").AddComponent<Door>();
        return prefab;
    }

    /// <summary>A flange: two openings roomGap apart, the z-aligned one ahead, joined by a tube.</summary>
    static GameObject FlangePrefab(float gap) {
        var prefab = Resources.Load<GameObject>("Flanges/Flange");
        var f = prefab.AddComponent<Room>();
        f.isRoom = false;
        var verts = new List<Vector3>();
        foreach (float z in new[] { gap, 0f }) foreach (var c in Ring) verts.Add(c + Vector3.forward * z);
        var tris = Enumerable.Range(0, 4).SelectMany(i => new[] { i, (i + 1) % 4, 4 + (i + 1) % 4, i, 4 + (i + 1) % 4, 4 + i }).ToArray();
        f.zAlignedExit = new RoomExit { exit = Child(prefab, "exitZ", Vector3.forward * gap), vertices = new List<int> { 0, 1, 2, 3 } };
        f.otherExits.Add(new RoomExit { exit = Child(prefab, "exitO"), vertices = new List<int> { 4, 5, 6, 7 } });
        f.otherExits[0].exit.transform.localRotation = Quaternion.LookRotation(Vector3.back);
        Meshes(f, verts, tris);
        return prefab;
    }

    /// <summary>
    /// The level scene: its generator with a biome of two rooms and a corridor room, the player's
    /// start at the origin, and the prefabs that generation and spawning load.
    /// </summary>
    static SUBGEN2 Level(GameObject main, int seed, int clusters) {
        var node = Resources.Load<GameObject>("SUBGEN2Prefabs/Pathnode");
        node.AddComponent<Pathnode>();
        var col = Child(node, "col");
        col.layer = LayerMask.NameToLayer("Pathnode");
        col.AddComponent<SphereCollider>();
        var ship = Resources.Load<GameObject>("Prefabs/Players/Scout");
        ship.AddComponent<Player_View>();
        ship.AddComponent<Rigidbody>().useGravity = false;
        ship.AddComponent<SphereCollider>();
        Resources.Load<GameObject>("Prefabs/Ships/ArmorMob").AddComponent<AIChassis_View>();
        Binder(main).GetInstance<ILevelMgr>().SetPlayerSpawnData(new Dictionary<PlayerID, PlayerSpawnData> { { PlayerID.ONE, new PlayerSpawnData { name = "Scout" } } });

        var level = Child(main, "Level");
        Child(level, "start").AddComponent<PlayerSpawner>().playerID = PlayerID.ONE;
        var gen = level.AddComponent<SUBGEN2>();
        gen.seed = seed;
        var b = gen.biome;
        b.rooms = new[] { RoomPrefab("RoomA", Vector3.forward, Vector3.right, Vector3.left), RoomPrefab("RoomB", Vector3.forward, Vector3.back, Vector3.right) };
        var corridor = RoomPrefab("Corridor", Vector3.forward, Vector3.back);
        corridor.GetComponent<Room>().isClusterCorridor = true;
        b.clusterCorridors = new[] { corridor };
        b.flanges = new[] { FlangePrefab(b.roomGap = 2f) };
        b.numClusters = clusters;
        b.clusterDistance = 30f;
        b.targetClusterSize = 7;
        return gen;
    }

    /// <summary>Clusters deep enough for rooms to run into each other.</summary>
    static SUBGEN2 Branching(SUBGEN2 gen) {
        gen.biome.targetClusterNumLevels = 4;
        gen.biome.targetClusterSize = 10;
        gen.biome.clusterRoomCorridorChance = 0.5f;
        return gen;
    }

    static void Generate(GameObject main) {
        var state = Binder(main).GetInstance<ISetting<GameState>>();
        for (int i = 0; i < 5000 && state.val != GameState.SPAWNING; i++) Frames(1);
        Frames(5);
    }

    static IEnumerable<Room> Placed(SUBGEN2 gen) {
        return gen.world.GetComponentsInChildren<Cluster>().SelectMany(c => c.rooms).Select(r => r.GetComponent<Room>() ?? r.GetComponentInChildren<Room>());
    }

    static bool Overlap(Bounds a, Bounds b) {
        const float e = 1e-3f;
        return a.min.x + e < b.max.x && b.min.x + e < a.max.x && a.min.y + e < b.max.y && b.min.y + e < a.max.y && a.min.z + e < b.max.z && b.min.z + e < a.max.z;
    }

    [Fact]
    public void GenerationGrowsClustersOfJoinedRoomsFromItsSeedAndReportsProgress() {
        string Signature(SUBGEN2 g) => string.Join(";", g.rooms.Select(r => r.name + r.transform.position));
        var main = StartGame(app => { });
        var screens = new List<bool>();
        var screen = Child(main, "LoadScreen", false);
        screen.AddComponent<LoadingScreen>();
        Binder(main).GetInstance<LoadScreenSignal>().AddListener((l, show, m) => screens.Add(screen.activeSelf));
        var gen = Branching(Level(main, 8, 2));
        Frames(1);
        Assert.Equal(GameState.GENERATING, Binder(main).GetInstance<ISetting<GameState>>().val);
        Generate(main);

        var clusters = gen.world.GetComponentsInChildren<Cluster>();
        Assert.Equal(2, clusters.Length);
        var placed = Placed(gen).ToList();
        Assert.True(placed.Count > 4);
        for (int i = 0; i < placed.Count; i++) {
            if (!placed[i].isClusterCorridor) Assert.Contains(placed[i].name.Replace("(Clone)", ""), gen.usedRoomNames);
            for (int j = i + 1; j < placed.Count; j++) Assert.False(Overlap(placed[i].mainCol.bounds, placed[j].mainCol.bounds));
        }
        // A room added at an exit meets it; by the biome's chance a corridor room stands between a
        // room and the room added to it, never after another corridor.
        foreach (Room r in placed.Where(r => r.parentRoom != null)) {
            Assert.Same(r.parentRoom, r.zAlignedExit.connectingExit.room);
            Assert.False(r.isClusterCorridor && r.parentRoom.isClusterCorridor);
        }
        Assert.Contains(placed, r => r.isClusterCorridor);
        Assert.Contains(placed, r => r.parentRoom != null && !r.isClusterCorridor && !r.parentRoom.isClusterCorridor);
        // The second cluster's root room is joined to the first cluster by a corridor.
        Room join = clusters[1].rooms[0].GetComponent<Room>().zAlignedExit.connectingExit.room;
        Assert.True(join.isClusterCorridor && join.neighbours.Any(n => clusters[0].GetComponentsInChildren<Room>().Contains(n)));

        Assert.Equal(100f, LoadingScreen.loadPercent);
        Assert.Equal(GameState.SPAWNING, Binder(main).GetInstance<ISetting<GameState>>().val);
        Assert.Equal(new[] { true, false }, screens);

        string first = Signature(gen);
        EngineLoop.Reset();
        main = StartGame(app => { });
        gen = Branching(Level(main, 8, 2));
        Generate(main);
        Assert.Equal(first, Signature(gen));
    }

    [Fact]
    public void ARoomThatCannotBePlacedLeavesItsExitOpen() {
        var main = StartGame(app => { });
        var gen = Level(main, 5, 1);
        // Walls of level art all round the first room, in the way of any room added to it.
        foreach (Vector3 d in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back }) {
            var wall = Child(main, "wall", d * 9f).AddComponent<BoxCollider>();
            wall.size = Vector3.one * 40f - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z)) * 36f;
        }
        Generate(main);

        Cluster cluster = gen.world.GetComponentInChildren<Cluster>();
        Room root = Assert.Single(gen.world.GetComponentsInChildren<Room>());
        Assert.Same(root.gameObject, Assert.Single(cluster.rooms));
        Assert.Equal(root.otherExits.Prepend(root.zAlignedExit), cluster.unusedExits);
        // The names of the rooms tried and dropped are kept too.
        Assert.Equal(1 + cluster.unusedExits.Count, gen.usedRoomNames.Count);
        Assert.Equal(GameState.SPAWNING, Binder(main).GetInstance<ISetting<GameState>>().val);
    }

    [Fact]
    public void AfterGenerationThePlayerAndMobsAreMadeAndRoomsWakeForThePlayer() {
        var main = StartGame(app => { });
        var gen = Level(main, 7, 1);
        Resources.Load<GameObject>("Prefabs/EnemyPortal").AddComponent<EnemyPortal>().gameObject.AddComponent<ParticleSystem>();
        Generate(main);

        Assert.All(gen.rooms, r => Assert.True(r.radius > 0f));
        Assert.All(gen.world.GetComponentsInChildren<Visnode>(), v => Assert.NotEmpty(v.mapVerts));
        var player = Assert.Single(main.GetComponentsInChildren<Player_Mediator>());
        Assert.True(player.transform.parent == main.transform && player.transform.position == Vector3.zero);
        Assert.Same(player, Binder(main).GetInstance<ISetting<Dictionary<PlayerID, IPlayer_Mediator>>>().val[PlayerID.ONE]);
        var spawners = gen.world.GetComponentsInChildren<MobSpawner>().Where(s => s.auto).Select(s => s.transform.position);
        var mobs = main.GetComponentsInChildren<AIChassis_View>().Select(m => m.transform.position);
        Assert.Equal(spawners.OrderBy(p => p.ToString()), mobs.OrderBy(p => p.ToString()));

        // A room's parts go off when the player leaves it and come back on when it enters.
        Room start = gen.rooms[0], next = gen.rooms.First(r => r.parentRoom == start);
        GameObject Lamp(Room r) => r.GetComponentInChildren<EnableOnRoomEnter>(true).gameObject;
        player.transform.position = next.mainMesh.transform.position;
        Frames(2);
        Assert.False(Lamp(start).activeSelf);
        player.transform.position = start.mainMesh.transform.position;
        Frames(2);
        Assert.True(Lamp(start).activeSelf);
        Assert.False(Lamp(next).activeSelf);

        // An event room's mobs come in through portals, two seconds on.
        MobSpawner eventMob = start.GetComponentsInChildren<MobSpawner>().Single(s => !s.auto);
        start.isEventRoom = true;
        start.eventCrate = start.GetComponentInChildren<LootBoxLocked>().gameObject;
        start.eventMobs.Add(eventMob);
        int count = mobs.Count();
        Assert.True(start.ActivateEventRoom(player));
        Frames(1);
        var portal = start.GetComponentInChildren<EnemyPortal>();
        Assert.True(Vector3.Distance(eventMob.transform.position, portal.transform.position) < 1e-3f);
        Frames(95);
        Assert.Equal(count, main.GetComponentsInChildren<AIChassis_View>().Length);
        Frames(10);
        Assert.Contains(main.GetComponentsInChildren<AIChassis_View>(), m => m.transform.position == eventMob.transform.position);
        Assert.Equal(0f, portal.GetComponent<ParticleSystem>().emission.rate);
    }

    [Fact]
    public void TheLevelCameraTakesItsBiomesFogColour() {
        var main = StartGame(app => {
            var colours = Get<System.Collections.IList>(app, "biomeColors");
            var t = typeof(AppView).GetNestedType("BiomeColor", System.Reflection.BindingFlags.NonPublic);
            foreach (var (b, c) in new[] { (Biome.STATION, Color.red), (Biome.CAVERN, Color.green) })
                colours.Add(Set(Set(System.Activator.CreateInstance(t), "biome", b), "color", c));
        });
        var gen = Level(main, 7, 1);
        foreach (var r in gen.biome.rooms) r.GetComponent<Room>().biome = Biome.CAVERN;
        Generate(main);
        var cam = Child(main, "Cam");
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        var fog = cam.AddComponent<DepthFog>();
        cam.AddComponent<WorldCam>();
        cam.SetActive(true);
        Frames(1);
        Assert.Equal(Color.green, fog.color);
        Assert.Equal(Color.green, RenderSettings.fogColor);
    }

    [Fact]
    public void PathnodesLinkThroughTheExitsSoAPathJoinsTheRooms() {
        var main = StartGame(app => { });
        var gen = Level(main, 11, 1);
        Generate(main);

        var reached = new HashSet<Pathnode> { gen.rooms[0].pathnodes[0].GetComponent<Pathnode>() };
        var open = new Queue<Pathnode>(reached);
        while (open.Count > 0) foreach (Pathnode n in open.Dequeue().neighbours) if (reached.Add(n)) open.Enqueue(n);
        var placed = Placed(gen).ToList();
        Assert.True(placed.Count > 2);
        Assert.All(placed, r => Assert.Contains(r.pathnodes, n => reached.Contains(n.GetComponent<Pathnode>())));
    }
}
