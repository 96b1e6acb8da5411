/*
 * Runs the level generator inside a started game and checks the finished level. Rooms in each
 * cluster meet at exits without overlapping, and the same setup gives the same layout. Dead-end
 * exits are shut and pathnodes link every room. The player and mobs are spawned, the camera takes
 * the biome's fog colour, and the event crate and teleporter work from start to end. Mission sets
 * up the generator and Generate runs it; the checks then walk gen.world, gen.rooms and the
 * clusters' room lists. Geometry is checked through collider bounds and physics casts, so results
 * depend on the colliders the generator leaves in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGenTests : SceneTest {
    /// <summary>
    /// Clusters deep enough for rooms to run into each other, from a generator that tries long for a
    /// room not used yet, so that growing them takes frames.
    /// </summary>
    static SUBGEN2 Branching(SUBGEN2 gen) {
        // Changes the generator it is given and returns that same generator, so it can wrap
        // Mission's result inline.
        gen.biome.targetClusterNumLevels = 4;
        gen.biome.targetClusterSize = 10;
        gen.biome.clusterRoomCorridorChance = 0.5f;
        gen.config.usedRoomCheckIterations = 20000;
        return gen;
    }

    static IEnumerable<Room> Placed(SUBGEN2 gen) {
        // A cluster's room entry may carry its Room on the object itself or on a child, hence the
        // fallback to the child.
        return gen.world.GetComponentsInChildren<Cluster>().SelectMany(c => c.rooms).Select(r => r.GetComponent<Room>() ?? r.GetComponentInChildren<Room>());
    }

    static bool Overlap(Bounds a, Bounds b) {
        const float e = 1e-3f;
        // Boxes count as overlapping only when they intersect by more than 1e-3 on all three axes,
        // so rooms that just touch at a shared face do not count. For example, a.max.x 10 and
        // b.min.x 10 gives 10 + 0.001 < 10, which is false.
        return a.min.x + e < b.max.x && b.min.x + e < a.max.x && a.min.y + e < b.max.y && b.min.y + e < a.max.y && a.min.z + e < b.max.z && b.min.z + e < a.max.z;
    }

    [Fact]
    public void GenerationGrowsClustersOfJoinedRoomsFromItsSeedAndReportsProgress() {
        // Joins every generated room's name and position in order, so two runs of the same setup
        // can be compared as one string.
        string Signature(SUBGEN2 g) => string.Join(";", g.rooms.Select(r => r.name + r.transform.position.x + r.transform.position.y + r.transform.position.z));
        var main = StartGame(app => { });
        var screens = new List<bool>();
        var screen = Child(main, "LoadScreen", false);
        screen.AddComponent<LoadingScreen>();
        // The load screen starts inactive, and each signal records whether it is active when
        // handled. The expected true then false shows it raised during generation and dropped at
        // the end.
        Binder(main).GetInstance<LoadScreenSignal>().AddListener((l, show, m) => screens.Add(screen.activeSelf));
        var gen = Branching(Mission(main, 8, 2));
        Frames(1);
        // One frame after setup the state is GENERATING, and after generation it must be SPAWNING.
        Assert.Equal(GameState.GENERATING, Binder(main).GetInstance<ISetting<GameState>>().val);
        Generate(main);

        var clusters = gen.world.GetComponentsInChildren<Cluster>();
        Assert.Equal(2, clusters.Length);
        var placed = Placed(gen).ToList();
        Assert.True(placed.Count > 4);
        for (int i = 0; i < placed.Count; i++) {
            // Only non-corridor rooms must appear in usedRoomNames, compared after removing
            // Unity's (Clone) suffix from the instance name.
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

        // Progress must end at exactly 100.
        Assert.Equal(100f, LoadingScreen.loadPercent);
        Assert.Equal(GameState.SPAWNING, Binder(main).GetInstance<ISetting<GameState>>().val);
        Assert.Equal(new[] { true, false }, screens);

        string first = Signature(gen);
        // EngineLoop.Reset and a fresh StartGame build a second game from the same settings, whose
        // signature must match the first run.
        EngineLoop.Reset();
        main = StartGame(app => { });
        gen = Branching(Mission(main, 8, 2));
        // A boss about, whose tree draws random numbers every frame, changes nothing.
        var design = new Behave.Runtime.Tree();
        design.Add(new RandomWait(), "w", 0f);
        Behave.Runtime.Library.Design("Wait", design);
        var boss = Resources.Load<GameObject>("Prefabs/Ships/ArmorMob");
        // The component goes onto the loaded prefab asset, so the instance made from it carries
        // the agent that runs the Wait tree.
        boss.AddComponent<MobAgent>().treeName = "Wait";
        Object.Instantiate(boss);
        Generate(main);
        Assert.Equal(first, Signature(gen));
    }

    [Fact]
    public void ARoomThatCannotBePlacedLeavesItsExitOpen() {
        var main = StartGame(app => { });
        var gen = Mission(main, 5, 1);
        // Walls of level art all round the first room, in the way of any room added to it.
        foreach (Vector3 d in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back }) {
            var wall = Child(main, "wall", d * 9f).AddComponent<BoxCollider>();
            // Each wall is 4 thick along its own axis and 40 across the other two. For d = right
            // the size is (4, 40, 40) centred at x 9, spanning x 7 to 11, so the six walls form a
            // closed shell whose inner faces are 7 from the origin.
            wall.size = Vector3.one * 40f - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z)) * 36f;
        }
        Generate(main);

        Cluster cluster = gen.world.GetComponentInChildren<Cluster>();
        // Only the root room survives, and it is the cluster's only listed room.
        Room root = Assert.Single(gen.world.GetComponentsInChildren<Room>());
        Assert.Same(root.gameObject, Assert.Single(cluster.rooms));
        // Every exit of the root is left unused, in order, with its z-aligned exit first.
        Assert.Equal(root.otherExits.Prepend(root.zAlignedExit), cluster.unusedExits);
        // The names of the rooms tried and dropped are kept too.
        Assert.Equal(1 + cluster.unusedExits.Count, gen.usedRoomNames.Count);
        Assert.Equal(GameState.SPAWNING, Binder(main).GetInstance<ISetting<GameState>>().val);
    }

    [Fact]
    public void AfterGenerationThePlayerAndMobsAreMadeAndRoomsWakeForThePlayer() {
        var main = StartGame(app => { });
        var gen = Mission(main, 7, 1);
        // A start for a player with no spawn data spawns none.
        Child(gen.gameObject, "two").AddComponent<PlayerSpawner>().playerID = PlayerID.TWO;
        Generate(main);

        // Every room has a positive radius, and every light in it, inactive ones included, has
        // range 7.
        Assert.All(gen.rooms, r => Assert.True(r.radius > 0f && r.GetComponentsInChildren<Light>(true).All(l => l.range == 7f)));
        Assert.All(gen.world.GetComponentsInChildren<Visnode>(), v => Assert.NotEmpty(v.mapVerts));
        var player = Assert.Single(main.GetComponentsInChildren<Player_Mediator>());
        // Once the level is populated, the player's input runs again.
        int menus = 0;
        Binder(main).GetInstance<IInputReader>(PlayerID.ONE).onMenu.AddListener(e => menus++);
        // The press is read two frames later and counted once, which shows input has resumed after
        // spawning.
        Rewired.VirtualDevice.SetButton(0, INAMES.MENU, true);
        Frames(2);
        Assert.Equal(1, menus);
        // The player sits under the main object at the origin and is registered as player one's
        // mediator.
        Assert.True(player.transform.parent == main.transform && player.transform.position == Vector3.zero);
        Assert.Same(player, Binder(main).GetInstance<ISetting<Dictionary<PlayerID, IPlayer_Mediator>>>().val[PlayerID.ONE]);
        var spawners = gen.world.GetComponentsInChildren<MobSpawner>().Where(s => s.auto).Select(s => s.transform.position);
        var mobs = main.GetComponentsInChildren<AIChassis_View>().Select(m => m.transform.position);
        // Each auto spawner yields one mob at its position. Both position lists are sorted by
        // string form, so the comparison does not depend on the order in which they were found.
        Assert.Equal(spawners.OrderBy(p => p.ToString()), mobs.OrderBy(p => p.ToString()));

        // A room's parts go off when the player leaves it and come back on when it enters.
        Room start = gen.rooms[0], next = gen.rooms.First(r => r.parentRoom == start);
        // EnableOnRoomEnter objects may be inactive, so the search includes inactive children.
        GameObject Lamp(Room r) => r.GetComponentInChildren<EnableOnRoomEnter>(true).gameObject;
        // Moving the player into the room added to the start room must switch the start room's
        // lamp off within two frames.
        player.transform.position = next.mainMesh.transform.position;
        Frames(2);
        Assert.False(Lamp(start).activeSelf);
        player.transform.position = start.mainMesh.transform.position;
        Frames(2);
        Assert.True(Lamp(start).activeSelf);
        Assert.False(Lamp(next).activeSelf);
    }

    [Fact]
    public void TheLevelCameraTakesItsBiomesFogColour() {
        var main = StartGame(app => {
            // AppView's nested BiomeColor type is not public, so entries are created through
            // Activator and filled with Set before being added to the private biomeColors list.
            var colours = Get<System.Collections.IList>(app, "biomeColors");
            var t = typeof(AppView).GetNestedType("BiomeColor", System.Reflection.BindingFlags.NonPublic);
            foreach (var (b, c) in new[] { (Biome.STATION, Color.red), (Biome.CAVERN, Color.green) })
                colours.Add(Set(Set(System.Activator.CreateInstance(t), "biome", b), "color", c));
        });
        var gen = Mission(main, 7, 1);
        // Every room prefab of the biome is tagged CAVERN, so the level's colour is expected to be
        // CAVERN's green rather than STATION's red.
        foreach (var r in gen.biome.rooms) r.GetComponent<Room>().biome = Biome.CAVERN;
        Generate(main);
        var cam = Child(main, "Cam");
        // The camera object stays inactive while its components are added, so WorldCam wakes with
        // the bloom and fog components already present.
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        cam.AddComponent<SENaturalBloomAndDirtyLens>();
        var fog = cam.AddComponent<DepthFog>();
        cam.AddComponent<WorldCam>();
        cam.SetActive(true);
        Frames(1);
        Assert.Equal(Color.green, fog.color);
        // Both the DepthFog component and the global RenderSettings fog must take the colour.
        Assert.Equal(Color.green, RenderSettings.fogColor);
    }

    [Fact]
    public void PropsAreSolidInTheFinishedLevel() {
        var main = StartGame(app => { });
        var gen = Mission(main, 7, 1);
        Generate(main);
        // Props are found by the name of their collider's object.
        var props = gen.world.GetComponentsInChildren<BoxCollider>().Where(c => c.name == "prop");
        Assert.NotEmpty(props);
        Assert.All(props, c => Assert.True(c.enabled));
    }

    [Fact]
    public void AnExitThatLeadsNowhereIsClosedByTheBiomesBlocker() {
        var main = StartGame(app => { });
        var gen = Mission(main, 7, 2);
        Generate(main);
        // Only real rooms (isRoom) are checked, with each room's z-aligned exit listed last.
        var exits = gen.rooms.Where(r => r.isRoom).SelectMany(r => r.otherExits.Append(r.zAlignedExit)).ToList();
        Assert.Contains(exits, e => e.connectingExit == null);
        Assert.All(exits, e => {
            Transform t = e.exit.transform;
            // A short linecast through the exit along its forward axis, across all layers (~0),
            // must hit the exit's blocker object exactly when the exit is shut.
            bool shut = Physics.Linecast(t.position - t.forward, t.position + t.forward, out RaycastHit hit, ~0) && hit.collider.gameObject == e.blockedExit;
            // Only the way out stays open.
            Assert.Equal(e.connectingExit == null && !e.exit.GetComponentInChildren<ExitPortal>(), shut);
        });
    }

    [Fact]
    public void PathnodesLinkThroughTheExitsAndTheCorridorBetweenClustersSoAPathJoinsTheRoomsOfBoth() {
        var main = StartGame(app => { });
        var gen = Mission(main, 8, 2);
        gen.config.worldScale = 2f;
        Generate(main);

        var reached = new HashSet<Pathnode> { gen.rooms[0].pathnodes[0].GetComponent<Pathnode>() };
        // Breadth-first search from the first room's first pathnode. reached.Add returns false for
        // nodes already seen, so each node is queued once and the loop ends.
        var open = new Queue<Pathnode>(reached);
        while (open.Count > 0) foreach (Pathnode n in open.Dequeue().neighbours) if (reached.Add(n)) open.Enqueue(n);
        var placed = Placed(gen).ToList();
        Assert.True(placed.Count > 8);
        // Every placed room needs at least one reached pathnode, which ties all rooms of both
        // clusters to the first room.
        Assert.All(placed, r => Assert.Contains(r.pathnodes, n => reached.Contains(n.GetComponent<Pathnode>())));
        // Half way along, the corridor between the clusters is about as wide as its openings.
        Room corridor = gen.world.GetComponentsInChildren<Cluster>()[1].rooms[0].GetComponent<Room>().zAlignedExit.connectingExit.room;
        Transform exit = corridor.zAlignedExit.exit.transform;
        foreach (Vector3 d in new[] { exit.right, -exit.right, exit.up, -exit.up })
            Assert.True(Physics.Raycast(corridor.transform.position, d, out RaycastHit hit, 10f, LayerMask.GetMask("Environment")) && hit.distance > 3f);
    }

    static void Tap(string button) {
        // Two frames on each side let both the press and the release be read.
        Rewired.VirtualDevice.SetButton(0, button, true);
        Frames(2);
        Rewired.VirtualDevice.SetButton(0, button, false);
        Frames(2);
    }

    [Fact]
    public void UsingTheEventCrateBringsMobsThroughPortals_ClearingThemUnlocksIt_ItsTeleporterTakesThePlayerToARoomChosenOnTheMap() {
        var main = StartGame();
        var gen = Mission(main, 7);
        Arm(null);
        // The portal prefab gets its EnemyPortal and a ParticleSystem before generation, so
        // portals made from it carry both.
        Resources.Load<GameObject>("Prefabs/EnemyPortal").AddComponent<EnemyPortal>().gameObject.AddComponent<ParticleSystem>();
        // Lowering the prefab's max health, together with the lava below, lets the event's mob die
        // without a fight. The mob count returning to its earlier value shows this.
        Resources.Load<AIChassis_View>("Prefabs/Ships/ArmorMob").maxHealth = 10f;
        Generate(main);
        var player = main.GetComponentInChildren<Player_Mediator>();
        Room start = gen.rooms[0];
        var crate = start.GetComponentInChildren<LootBoxLocked>();
        var door = start.GetComponentInChildren<Door>();
        Vector3 spot = start.eventMobs[0].transform.position;
        // Lava where the event's mob comes in.
        Trigger(Child(gen.gameObject, "Lava", spot)).AddComponent<DamageZone>();
        int mobs = main.GetComponentsInChildren<AIChassis_View>().Length;

        player.transform.position = crate.transform.position;
        Frames(2);
        Tap(INAMES.USE);
        // Using the crate locks the room's door for good, raises the crate's shield, and opens a
        // portal at the first event mob's spot.
        Assert.True(door.permaLock && crate.GetComponentInChildren<EnemyShieldShell>().shieldEnabled);
        Assert.True(spot == start.GetComponentInChildren<EnemyPortal>().transform.position);
        Frames(100);
        Assert.Contains(main.GetComponentsInChildren<AIChassis_View>(), m => m.transform.position == spot);
        // After 100 frames a mob stands at the portal spot and the crate is still locked.
        Assert.True(crate.locked);
        Frames(30);
        Assert.Equal(mobs, main.GetComponentsInChildren<AIChassis_View>().Length);
        // Once the count is back to its value before the event, the crate, the door and the shield
        // are all released.
        Assert.False(crate.locked || door.permaLock || crate.GetComponentInChildren<EnemyShieldShell>().shieldEnabled);

        var teleporter = start.GetComponentInChildren<Teleporter>();
        player.transform.position = teleporter.transform.position;
        Frames(2);
        Tap(INAMES.USE);
        var map = player.GetComponentInChildren<MapCam>();
        Frames(30);
        // Using the teleporter opens the player's map, and after 30 frames its teleport prompts
        // show.
        Assert.True(Get<GameObject>(map, "_teleportPrompts").activeSelf);
        Rewired.VirtualDevice.SetAxis(0, INAMES.MOVE_X, 1f);
        Frames(10);
        Rewired.VirtualDevice.SetAxis(0, INAMES.MOVE_X, 0f);
        Frames(20);
        // Pushing MOVE_X moves the map camera. The real room whose centre is nearest the camera is
        // the one confirming must pick, and it must differ from the start room.
        Room chosen = gen.rooms.Where(r => r.isRoom).OrderBy(r => Vector3.Distance(r.center, map.transform.position)).First();
        Assert.NotSame(start, chosen);
        Tap(INAMES.UI_CONFIRM);
        Frames(60);
        // The player is then in the chosen room, and the map is closed.
        Assert.Same(chosen, Get<Room>(player, "_room"));
        Assert.False(map.gameObject.activeSelf);
    }
}
