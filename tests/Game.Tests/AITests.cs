/*
 * Exercises the mob AI's behaviour-tree leaves in a live scene that each test builds afresh. The
 * constructor's StartGame gives every test a new context object, and the helpers hang walls,
 * pathnodes, mobs and a player under it. Run swaps a new Tree onto a mob's MobAgent and advances
 * frames. It returns the agent's blackboard, which outlives each tree, so tests stage values there
 * between runs. Ok appends a leaf that writes "ok" and reports whether one tick reached it, which
 * turns any condition or action into a pass or fail.
 */
using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;
using FMODUnity;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class AITests : SceneTest {
    /// <summary>
    /// Context object from StartGame; every object built by the helpers hangs under it unless given
    /// another parent.
    /// </summary>
    readonly GameObject main;

    public AITests() {
        main = StartGame();
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// Compares vectors within a thousandth, since positions and directions come out of physics and
    /// float arithmetic.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => True((actual - expected).magnitude < 1e-3f);

    GameObject Put(string name, Vector3 at, string layer = "Props", Transform parent = null) {
        var go = new GameObject(name);
        // Parenting under the context object places the object inside the scene the test started.
        go.transform.SetParent(parent ?? main.transform);
        go.transform.position = at;
        // The layer decides what the AI's raycasts and overlap checks see: walls go on
        // Environment, node colliders on Pathnode and the rest on Props.
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    GameObject Wall(Vector3 at, float x = 10f) {
        var wall = Put("wall", at, "Environment");
        // A slab of x by 10 by 1, so it blocks along z by default and becomes a floor when rotated
        // 90 degrees about x.
        wall.AddComponent<BoxCollider>().size = V(x, 10, 1);
        return wall;
    }

    /// <summary>A pathnode, its collider on a child on the Pathnode layer.</summary>
    Pathnode Node(Vector3 at, params Pathnode[] links) {
        // The Pathnode stays on Props while its sphere collider sits on a child on the Pathnode
        // layer, so node queries find the child's collider.
        var node = Put("node", at).AddComponent<Pathnode>();
        Put("col", at, "Pathnode", node.transform).AddComponent<SphereCollider>();
        foreach (var n in links) node.ConnectWith(n);
        return node;
    }

    /// <summary>A mob as its prefab holds it: body, chassis, hull and gun, and its mind.</summary>
    AIChassis_Mediator Mob(Vector3 at) {
        var go = Put("Mob", at);
        // Building while inactive holds back the components' activation until every part is added,
        // as when a prefab is instantiated.
        go.SetActive(false);
        Parts(go, at);
        go.SetActive(true);
        // One frame lets the newly activated components start before the test reads the mediator.
        Frames(1);
        return go.GetComponent<AIChassis_Mediator>();
    }

    MobAgent Parts(GameObject go, Vector3 at) {
        // The tag and parts are set on whatever object is given, including a loaded prefab asset,
        // so spawned copies carry them.
        go.tag = "Enemies";
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>();
        var view = go.AddComponent<AIChassis_View>();
        view.hullMesh = Put("hull", at, parent: go.transform).transform;
        view.hullMesh.gameObject.AddComponent<MeshRenderer>();
        view.weaponMesh = Put("gun", at, parent: go.transform).transform;
        view.splodeSound = "event:/splode";
        return go.AddComponent<MobAgent>();
    }

    Player_Mediator Player(Vector3 at) {
        var go = Put("Player", at);
        go.AddComponent<Rigidbody>().useGravity = false;
        var p = go.AddComponent<Player_View>().GetComponent<Player_Mediator>();
        p.playerID = PlayerID.ONE;
        // Registering the chassis through the signal lets mobs locate the player through
        // PollPlayer.
        Binder(main).GetInstance<RegisterChassisSignal>().Dispatch(p);
        return p;
    }

    /// <summary>Gives the mob a tree of these leaves, then runs frames.</summary>
    static Blackboard Run(AIChassis_Mediator mob, int frames, params (IActionClass a, string s, float f, string c)[] leaves) {
        var agent = mob.GetComponent<MobAgent>();
        // A fresh Tree replaces whatever the agent ran before, while its blackboard, and what
        // earlier runs put there, stays.
        agent.tree = new Tree();
        foreach (var l in leaves) agent.tree.Add(l.a, l.s, l.f, l.c);
        Frames(frames);
        return agent.blackboard;
    }

    /// <summary>Whether the leaves succeed in a tick.</summary>
    static bool Ok(AIChassis_Mediator mob, params (IActionClass, string, float, string)[] leaves) {
        // The trailing leaf writes "ok" only if the tick reaches it, and with 0 frames nothing
        // ticks yet, so the stale "ok" from an earlier call is removed first and only the
        // following frame decides.
        var bb = Run(mob, 0, leaves.Append(L<PutFieldBool>("ok", 1)).ToArray());
        bb.Remove("ok");
        Frames(1);
        return bb.Fetch("ok") != null;
    }

    /// <summary>
    /// Packs a new leaf of type T with its string, float and context arguments in the tuple shape
    /// that Tree.Add takes.
    /// </summary>
    static (IActionClass, string, float, string) L<T>(string s = "", float f = 0, string c = "") where T : IActionClass, new() => (new T(), s, f, c);

    static bool Pass<T>(AIChassis_Mediator mob, string s = "", float f = 0, string context = "") where T : IActionClass, new() => Ok(mob, L<T>(s, f, context));

    [Fact]
    public void ConditionsAnswerFromTheAgentAndItsBlackboard() {
        var mob = Mob(Vector3.zero);
        var other = Mob(V(0, 0, 40));
        var bb = mob.GetComponent<MobAgent>().blackboard;
        bool Is<T>(string s = "", float f = 0) where T : IActionClass, new() => Pass<T>(mob, s, f);

        // A fresh mob holds nothing in its blackboard and is not dead, so every condition must
        // fail before the values are set.
        False(Is<IsDead>() || Is<HasField>("k") || Is<IsFieldBool>("b", 1) || Is<IsPermBool>("p", 1));
        mob.isDead = true;
        bb.Put("k", 1);
        bb.Put("b", true);
        bb.PutPerm("p", true);
        True(Is<IsDead>() && Is<HasField>("k") && Is<IsFieldBool>("b", 1) && Is<IsPermBool>("p", 1));

        // A hit that stuns stores the stun time, and the stunned chassis sends no input.
        False(Is<IsStunned>("stun"));
        // With a stun chance of 1 and equal minimum and maximum the stun is certain and lasts
        // exactly 2.
        mob.hits.Add(new DamageEvent { stunChance = 1f, stunTimeMin = 2f, stunTimeMax = 2f });
        int sent = 0;
        mob.input.onThrust.AddListener(t => sent++);
        // The tick consumes the queued hit, stores the stun time under the leaf's key and blocks
        // thrust, so the listener counts no dispatch.
        True(Is<IsStunned>("stun") && 2f.Equals(bb.Fetch("stun")) && mob.hits.Count == 0 && sent == 0);
        bb.Remove("stun");
        False(Is<IsStunned>("stun"));

        bb.Put("t", V(0, 0, 20));
        // The target sits exactly 20 ahead, and the test expects the 20 threshold to pass while
        // 20.1 fails.
        True(Is<TargetVisible>("t") && Is<TargetInAngle>("t", 30) && Is<TargetDistanceGreaterThan>("t", 20));
        False(Is<TargetDistanceGreaterThan>("t", 20.1f));
        var wall = Wall(V(0, 0, 10));
        // With the wall between mob and target and the gun turned backwards, neither line of sight
        // nor the weapon angle holds.
        mob.weaponMesh.rotation = Quaternion.LookRotation(Vector3.back);
        False(Is<TargetVisible>("t") || Is<WeaponTargetInAngle>("t", 30));
        // A target high above and barely ahead is expected inside the 30-degree vertical angle but
        // outside the 30-degree angle check.
        bb.Put("t", V(0, 50, 5));
        True(Is<TargetInYAngle>("t", 30) && !Is<TargetInAngle>("t", 30));
        bb.Put("t", V(0, 0, -20));
        // A target behind matches the backward-facing gun.
        True(Is<WeaponTargetInAngle>("t", 30));

        // The player, facing the mob, counts as firing at it for a second after its trigger.
        Object.Destroy(wall);
        Player(V(0, 0, -20));
        False(Ok(mob, L<PollPlayer>("", 100), L<IsPlayerFiring>("", 1)));
        // Pressing fire on player one's input reader is what makes IsPlayerFiring pass on the next
        // tick.
        Binder(main).GetInstance<IInputReader>(PlayerID.ONE).onFire1.Dispatch(new InputEvent { state = InputState.STARTED });
        True(Ok(mob, L<PollPlayer>("", 100), L<IsPlayerFiring>("", 1)));

        // The null entry in the list is not expected to stop GeneratorsDead from passing once
        // every real generator is dead.
        bb.Put("gens", new List<IAIInterface> { other, null });
        mob.swarm.Add(other);
        False(Is<GeneratorsDead>("gens") || Is<SwarmDead>("", 1));
        other.isDead = true;
        True(Is<GeneratorsDead>("gens") && Is<SwarmDead>("", 1) && Is<GeneratorActivated>());
        // With the hull's renderer off, the test expects GeneratorActivated to fail.
        mob.hullMesh.GetComponent<Renderer>().enabled = false;
        False(Is<GeneratorActivated>());
    }

    [Fact]
    public void BlackboardActionsChangeItAsNamedAndWaitsSucceedOnlyAfterTheirTime() {
        var mob = Mob(Vector3.zero);
        mob.model.maxHealth = 100f;
        mob.model.health = 25f;
        var bb = Run(mob, 1, L<PutFieldFloat>("f", 2), L<IncreaseFieldFloatBy>("f", 3), L<PutFieldBool>("b", 1),
            L<RemoveField>("b"), L<PutPermBool>("p", 1), L<InverseNormalizeHealthToField>("h", 8), L<SetAlert>("", 1));
        // f is 2 then raised by 3 to 5; b is removed after being set; health 25 of 100 normalises
        // to 0.25, inverted to 0.75, times 8 gives 6.
        Equal(new object[] { 5f, null, true, 6f, true }, new[] { bb.Fetch("f"), bb.Fetch("b"), bb.FetchPerm("p"), bb.Fetch("h"), mob.isAlert });

        var other = Mob(Vector3.one);
        Run(mob, 0, L<Wait>("w", 0.1f), L<PutFieldBool>("done", 1));
        // The comma-separated string and float together set the random wait's range for "r".
        var bb2 = Run(other, 1, L<RandomWait>("r,0.1", 0.1f), L<PutFieldBool>("done", 1));
        Frames(4);
        // Both waits are still running after these frames, so neither tree has reached its "done"
        // leaf.
        Null(bb.Fetch("done") ?? bb2.Fetch("done"));
        Frames(2);
        True(bb.Fetch("done") != null && bb2.Fetch("done") != null);

        // The tree ticks at the AI rate.
        Binder(main).GetInstance<ISettingWriter<float>>(SPerf.fAI_RATE).val = 0.09f;
        bb.Put("n", 0f);
        Run(mob, 10, L<IncreaseFieldFloatBy>("n", 1));
        // Ten frames at a rate of 0.09 give two ticks, so the increment runs twice and n ends at
        // 2.
        Equal(2f, bb.Fetch("n"));
    }

    [Fact]
    public void MovementAndAimActionsSetTheTargetRotationThrustFireAndBoost() {
        var mob = Mob(Vector3.zero);
        // The player moves at 10 along x, which the lead target extrapolates.
        Player(V(0, 0, -20)).GetComponent<Rigidbody>().velocity = V(10, 0, 0);
        var bb = Run(mob, 1, L<PollPlayer>("", 100), L<SetTargetAsPlayer>("lead", 0.5f));
        // Leading by 0.5 adds velocity times 0.5, i.e. (5, 0, 0), to the player position that
        // PollPlayer stored.
        Equal(mob.playerPos + V(5, 0, 0), bb.Fetch("lead"));

        InputRotate rot = default;
        int fire = 0, boost = 0;
        mob.input.onRotate.AddListener(r => rot = r);
        mob.input.onFire1.AddListener(e => fire++);
        mob.input.onBoost.AddListener(e => boost++);
        bb.Put("t", V(20, 0, 20));
        Run(mob, 2, L<RotateToTarget>("t", 10), L<ThrustToTarget>("t"), L<StartShooting>(),
            L<StartBoosting>("boosting"), L<RotateHullToTarget>("t,0", 3));
        // The target is ahead and to the right, so the rotation is full positive yaw, and
        // StartBoosting also sets its named flag.
        True(rot.yaw == 1f && fire > 0 && boost > 0 && (bool)bb.Fetch("boosting"));
        // Thrust and hull both aim at (20, 0, 20) from the origin, i.e. the normalised (1, 0, 1).
        Near(V(1, 0, 1).normalized, mob.thrustState);
        Near(V(1, 0, 1).normalized, mob.hullMesh.forward);
        Run(mob, 2, L<StopRotating>(), L<StopThrusting>(), L<StopShooting>(), L<StopBoosting>("boosting"));
        // Counters reset after the stop run, so the next frame shows whether any fire or boost
        // input is still sent.
        fire = boost = 0;
        Frames(1);
        True(fire == 0 && boost == 0 && rot.yaw == 0f && mob.thrustState == Vector3.zero && !(bool)bb.Fetch("boosting"));

        // On a floor below: pulled down to it over 2 s, then placed 2 above it.
        Wall(V(0, -10, 0), 100f).transform.rotation = Quaternion.Euler(90, 0, 0);
        Run(mob, 1, L<MagnetWall>("", 2));
        // The floor is 9.5 below, and covering it over 2 seconds gives a downward thrust of 4.75.
        Near(V(0, -4.75f, 0), mob.thrustState);
        Run(mob, 1, L<GetNearestWallTarget>("wall", 50), L<PlaceOnWallTarget>("wall", 2));
        // Placed 2 above the floor's top face: -9.5 + 2 = -7.5.
        Near(V(0, -7.5f, 0), mob.transform.position);
    }

    [Fact]
    public void PathToTargetFindsTheShortestPathAndNextPathToTargetItsFarthestVisibleNode() {
        var a = Node(Vector3.zero);
        // Links are passed to Node, so d joins a, b joins a, e joins b and c joins both d and e.
        var d = Node(V(-30, 0, 15), a);
        var b = Node(V(10, 0, 10), a);
        var e = Node(V(10, 0, 20), b);
        var c = Node(V(0, 0, 30), d, e);
        // The wall spans x from -5 to 5 at z 15, blocking the straight line from the mob to c but
        // not to e.
        Wall(V(0, 0, 15));
        var mob = Mob(V(0, 0, -3));
        var bb = mob.GetComponent<MobAgent>().blackboard;
        bb.Put("goal", V(0, 0, 33));
        True(Ok(mob, L<PathToTarget>("goal", 0, "p"), L<NextPathToTarget>("next", 0, "p"), L<HasPath>("", 0, "p")));
        // Via b and e the path is about 14.1 + 10 + 14.1 = 38.3, against about 33.5 + 33.5 = 67
        // via d, so a, b, e, c is shortest.
        Equal(new[] { a, b, e, c }, (List<Pathnode>)bb.Fetch(PathToTarget.PATH_CONTEXT_PREFIX + "p"));
        // c lies behind the wall, so e is the farthest node on the path that the mob can see.
        Equal(e.GetPosition(), bb.Fetch("next"));
        False(Pass<PathCompleted>(mob, "", 5, "p"));
        mob.transform.position = V(0, 0, 27);
        // At z 27 the mob is 3 from c, within the 5 that PathCompleted allows.
        True(Pass<PathCompleted>(mob, "", 5, "p"));
    }

    [Fact]
    public void PathAndTargetActionsFailWithoutAClearNodeOrCover() {
        var n = Node(V(0, 0, 10));
        var wall = Wall(V(0, 0, 5));
        var mob = Mob(Vector3.zero);
        Player(V(0, 0, -10));
        var bb = mob.GetComponent<MobAgent>().blackboard;
        bb.Put("far", V(200, 0, 0));
        bb.Put("near", V(0, 0, 12));
        // A one-node path is stored directly under the context key, so NextPathToTarget and
        // PathCompleted read it without PathToTarget.
        bb.Put(PathToTarget.PATH_CONTEXT_PREFIX + "n", new List<Pathnode> { n });
        // Behind the wall the node is out of the mob's sight, and cover from the player.
        False(Pass<PathToTarget>(mob, "near") || Pass<NextPathToTarget>(mob, "next", 0, "none"));
        // The only node is hidden behind the wall, and it lies 10 away, within 15, yet the test
        // still expects PathCompleted to fail.
        False(Pass<NextPathToTarget>(mob, "next", 0, "n") || Pass<PathCompleted>(mob, "", 15, "n"));
        False(Pass<SetTargetAsRandomPathnode>(mob, "x", 15));
        True(Ok(mob, L<PollPlayer>("", 100), L<SetTargetAsRandomCover>("x", 15)));
        // The node is the one spot the wall hides from the player, so it becomes the cover target.
        Equal(n.GetPosition(), bb.Fetch("x"));

        Object.Destroy(wall);
        // A frame lets the destroyed wall leave the physics scene before the next queries.
        Frames(1);
        False(Pass<PathToTarget>(mob, "far") || Pass<PathToTarget>(mob, "near"));
        // The node is 10 away, beyond 5, and with the wall gone it no longer hides from the
        // player, so neither check passes.
        False(Pass<PathCompleted>(mob, "", 5, "n") || Pass<SetTargetAsRandomCover>(mob, "y", 15));
        True(Pass<NextPathToTarget>(mob, "next", 0, "n") && Pass<PathCompleted>(mob, "", 15, "n"));
        True(Pass<SetTargetAsRandomPathnode>(mob, "y", 15));
    }

    [Fact]
    public void MobsFromOnePrefabEachRunTheirOwnInstanceOfTheirTree() {
        // One design is registered under a name, and each mob looks up that name for its tree.
        var design = new Tree();
        design.Add(new RotateHullToTarget(), "t,0", 3);
        Library.Design("Turn", design);
        // Parts are added to the prefab asset itself, so every spawn from it carries the agent and
        // the tree name.
        Parts(Resources.Load<GameObject>("Prefabs/Ships/ArmorMob"), Vector3.zero).treeName = "Turn";
        foreach (var x in new[] { 0, 20 }) {
            var s = Put("spawner", V(x, 0, 0)).AddComponent<MobSpawner>();
            s.chassisType = ChassisType.SHIP; s.prefabName = "ArmorMob"; s.droppedMob = true;
        }
        Frames(2);
        var mobs = main.GetComponentsInChildren<AIChassis_Mediator>();
        // The spawned mobs sit at x 0 and x 20, so one target lies behind the first and the other
        // to the right of the second.
        mobs[0].GetComponent<MobAgent>().blackboard.Put("t", V(0, 0, -10));
        mobs[1].GetComponent<MobAgent>().blackboard.Put("t", V(30, 0, 0));
        Frames(3);
        // Different directions from the same design show each mob ran its own tree against its own
        // blackboard.
        Near(Vector3.back, mobs[0].hullMesh.forward);
        Near(Vector3.right, mobs[1].hullMesh.forward);
    }

    [Fact]
    public void SwarmAndSpawnActionsMakeLinkAndReleaseWhatTheyName() {
        // The prefab assets are completed with the parts their spawn code uses, so the spawn
        // actions below can instantiate them.
        Resources.Load<GameObject>("Prefabs/Ships/ArmorMob").AddComponent<AIChassis_View>();
        Resources.Load<GameObject>("Prefabs/MobSpawn").AddComponent<MobSpawner>().chassisType = ChassisType.SHIP;
        var shell = Put("shell", Vector3.zero, parent: Resources.Load<GameObject>("Prefabs/EnemyPortal").transform);
        shell.AddComponent<MeshRenderer>().gameObject.AddComponent<EnemyShieldShell>();
        var world = Put("World", Vector3.zero);
        var room = Put("Room", V(50, 0, 0)).AddComponent<Room>();
        // Each manual spawner carries a particle system whose emission rate shows the portal
        // effect.
        room.manualMobs = new[] { 1f, 2f }.Select(x => {
            var s = Put("spawner", V(50, x, 0), parent: room.transform).AddComponent<MobSpawner>();
            s.chassisType = ChassisType.SHIP; s.prefabName = "ArmorMob";
            s.gameObject.AddComponent<ParticleSystem>();
            return s;
        }).ToArray();
        // Counts every chassis view under the context object, i.e. every mob made so far.
        int Mobs() => main.GetComponentsInChildren<AIChassis_View>().Length;
        float Rate(MobSpawner s) => s.GetComponent<ParticleSystem>().emission.rate;

        var mob = Mob(Vector3.zero);
        var near = new[] { Mob(V(2, 0, 0)), Mob(V(0, 0, 10)) };
        var far = Mob(V(0, 0, 100));
        // GatherSwarm links mobs within 15, so the two near ones join and the one 100 away is left
        // out.
        Run(mob, 1, L<GatherSwarm>("", 15), L<StopThrusting>(), L<SeparateSwarm>("", 10));
        Equal(near, mob.swarm);
        // Gathering also links the members to each other, not only to the gatherer.
        True(near[0].swarm.Contains(near[1]) && far.swarm.Count == 0);
        Near(V(-2.5f, 0, -0.1f), mob.thrustState);

        int mobs = Mobs();
        Run(mob, 1, L<PortalManualMobs>("Room", 50));
        // PortalManualMobs sets the named room's spawner particles to the rate given, 50.
        All(room.manualMobs, s => Equal(50f, Rate(s)));
        // With its float at 0 the first check passes only while "spawned" is unset, and the last
        // leaf sets it, so the spawn runs one time only.
        Run(mob, 1, L<IsFieldBool>("spawned"), L<SpawnManualMobs>("Room"), L<PutFieldBool>("spawned", 1));
        // One mob appears on the first tick and the second spawner's mob follows within two
        // frames, after which the emission is back at 0.
        Equal(mobs + 1, Mobs());
        Frames(2);
        Equal(mobs + 2, Mobs());
        All(room.manualMobs, s => Equal(0f, Rate(s)));

        Run(mob, 1, L<SpawnEnemyPortal>("", 5), L<PutFieldFloat>("h"), L<PutFieldFloat>("a", 90),
            L<SpawnArmor>("h,a", 3));
        var made = world.transform.GetChild(0);
        // The portal is placed 5 above the mob, at (0, 5, 0), under World, with its shield shell
        // enabled.
        True(made.position == V(0, 5, 0) && made.GetComponentInChildren<EnemyShieldShell>().shieldEnabled);
        var armor = main.GetComponentsInChildren<AIChassis_View>().Last();
        // The armor is expected within 1 of a distance of 3 from (0, 6.5, 0).
        Equal(3f, Vector3.Distance(armor.transform.position, V(0, 6.5f, 0)), 1);

        var piece = Put("ArmorPlate", V(0, 0, 3));
        // The plate starts kinematic, so being made non-kinematic shows that ReleaseArmor freed
        // it.
        piece.AddComponent<Rigidbody>().isKinematic = true;
        piece.AddComponent<SphereCollider>();
        var hull = Put("hull", piece.transform.position, parent: piece.transform).AddComponent<ModuleHull_View>();
        var jam = Put("cam", Vector3.zero).AddComponent<Camera>().gameObject.AddComponent<ScreenJam>();
        Player(V(0, 0, -20));
        mob.lastPlayerHitBy = PlayerID.ONE;
        // Clearing the recorded one-shots lets the check below find only the sound from this run.
        RuntimeManager.oneShots.Clear();
        Run(mob, 1, L<ReleaseArmor>("", 10), L<Splode>("", 50), L<Suicide>());
        True(!piece.GetComponent<Rigidbody>().isKinematic && hull.teamDamage && mob.isDead);
        Contains(("event:/splode", Vector3.zero), RuntimeManager.oneShots);
        // The screen jam's private intensity is read by reflection and expected between 0.1 and
        // 0.15.
        InRange(Get<float>(jam, "_intensity"), 0.1f, 0.15f);
    }
}
