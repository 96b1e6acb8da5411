using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Rewired.VirtualDevice;

public class FlightTests : SceneTest {
    GameObject main;
    SUBGEN2 gen;

    /// <summary>
    /// Mission1 from the start, its ship and mob armed, and the ammo pickup's prefab.
    /// </summary>
    Rigidbody Begin(string tree = "", System.Action before = null, bool tutorial = false) {
        main = StartGame(app => {
            app._projectileLayers = new ProjectileLayers { playerPrjLayer = "Transparent", enemyPrjLayer = "Transparent" };
            app.psPFast = 50f;
            app.aiRate = 0.1f;
            app.pickupBulletsSettings = app.pickupEnergySettings = new PickupTypeSettings();
        });
        gen = Mission(main, 7, tutorial: tutorial);
        Arm(tree);
        var pickup = Resources.Load<GameObject>("Pickups/Blank/BlankAmmoPickup");
        pickup.AddComponent<Rigidbody>().useGravity = false;
        pickup.AddComponent<Flasher>();
        Child(pickup, "Body").AddComponent<SphereCollider>();
        var trigger = Child(pickup, "Trigger");
        trigger.AddComponent<SphereCollider>().isTrigger = true;
        Child(Add<PickupContainer>(trigger, "Box").gameObject, "Shell").AddComponent<MeshRenderer>();
        before?.Invoke();
        Generate(main);
        return main.GetComponentInChildren<Player_Mediator>().GetComponent<Rigidbody>();
    }

    static float Speed(Rigidbody b) { return b.velocity.magnitude; }

    [Fact]
    public void ThePlayersShipThrustsCoastsTurnsAndBoostsFromItsInput() {
        var ship = Begin();
        var cam = ship.GetComponentInChildren<Camera>();
        SetAxis(0, INAMES.MOVE_Z, 1f);
        Frames(50);
        float v = ship.velocity.z;
        Assert.True(v > 10f && ship.transform.position.z > 5f);
        SetAxis(0, INAMES.MOVE_Z, 0f);
        Frames(50);
        // Without thrust it coasts, slowing by the engine's drag.
        Assert.InRange(ship.velocity.z, 1f, v * 0.5f);

        SetAxis(0, INAMES.YAW, 1f);
        Frames(25);
        SetAxis(0, INAMES.YAW, 0f);
        Frames(5);
        Assert.Equal(45f, Vector3.Angle(Vector3.forward, ship.transform.forward), 0);
        Assert.Equal(ship.transform.forward, cam.GetComponent<DirectionalBlur>().shipFwd);

        // At full thrust the engine tops out at 20; boosting, past it, and the view zooms in.
        SetAxis(0, INAMES.MOVE_Z, 1f);
        Frames(150);
        Assert.InRange(Speed(ship), 19f, 20.5f);
        SetButton(0, INAMES.BOOST, true);
        Frames(50);
        Assert.True(Speed(ship) > 30f);
        Assert.Equal(96f, cam.fieldOfView, 1);
        SetButton(0, INAMES.BOOST, false);
        Frames(50);
        Assert.Equal(80f, cam.fieldOfView, 1);
    }

    [Fact]
    public void WithTheTutorialOnAStageTurnsOnWhereThePlayerReachesIt() {
        var boosts = new List<float>();
        var events = new List<int>();
        // The places a level's designer sets: the engine's at the start, the boost's ahead, whose own
        // events run with the tutorial on and, half a second on, with its stage.
        void Place(TutorialStage stage, float z) {
            var place = Child(gen.gameObject, "Stage", new Vector3(0, 0, z));
            place.AddComponent<SphereCollider>().isTrigger = true;
            var action = Set(Set(place.AddComponent<ActionOnTutorialStage>(), "_stage", stage), "_onDelay", z / 20f);
            Get<UnityEvent>(place.AddComponent<ActionOnPlayerTrigger>(), "_onTrigger").AddListener(action.ActivateStage);
            Get<UnityEvent>(action, "_onTutEnabled").AddListener(() => events.Add(-1));
            Get<UnityEvent>(action, "_onStageOn").AddListener(() => events.Add(boosts.Count));
        }
        var ship = Begin(tutorial: true, before: () => { Place(TutorialStage.ENGINE, 0f); Place(TutorialStage.BOOST, 10f); });
        Binder(main).GetInstance<IInputReader>(PlayerID.ONE).onBoost.AddListener(e => boosts.Add(ship.transform.position.z));
        SetAxis(0, INAMES.MOVE_Z, 1f);
        SetButton(0, INAMES.BOOST, true);
        Frames(150);
        Assert.True(ship.transform.position.z > 10f);
        Assert.NotEmpty(boosts);
        Assert.True(boosts.Min() > 9f);
        Assert.Equal(new[] { -1, -1, 0, 25 }, events);

        // Into the next mission, whose engine stage is at the start: the last mission's places went
        // with their scene and turn on no more.
        ship.transform.position = Object.FindObjectOfType<ExitPortal>().transform.position;
        Frames(2);
        events.Clear();
        gen = Level(7);
        Place(TutorialStage.ENGINE, 0f);
        Generate(main);
        Assert.Equal(2, events.Count);
    }

    [Fact]
    public void TheFirePressSpendsAmmoAndShotsFlyFromTheShip_NoneWithoutIt() {
        var ship = Begin();
        Projectile_View[] Shots() => Object.FindObjectsOfType<Projectile_View>();
        SetButton(0, INAMES.FIRE_1, true);
        Frames(10);
        Assert.Empty(Shots());
        SetButton(0, INAMES.FIRE_1, false);
        // Ammo picked up behind the start, then flying ahead.
        AmmoPickup.Drop(AmmoType.BULLET, 3, Vector3.back * 20f, Quaternion.identity, 0);
        SetAxis(0, INAMES.MOVE_Z, -1f);
        Frames(100);
        SetAxis(0, INAMES.MOVE_Z, 1f);
        Frames(100);
        SetButton(0, INAMES.FIRE_1, true);
        Frames(40);
        var shots = Shots();
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s => Assert.Equal(Vector3.forward, s.transform.forward));
        var stats = Get<Dictionary<PlayerID, Dictionary<StatName, StatNameData>>>(Binder(main).GetInstance<IStatsMgr>(), "_stats");
        Assert.Equal(3f, stats[PlayerID.ONE][StatName.ROUNDS_FIRED].totals.total);
        Assert.Equal(0f, Get<Dictionary<AmmoType, float>>(ship.GetComponent<Player_Mediator>(), "_ammo")[AmmoType.BULLET]);
        // A shot flies at its speed (1 a frame) plus the ship's as it left, less than the ship's now.
        var last = shots[2].transform;
        float z = last.position.z, v = ship.velocity.z;
        Frames(1);
        Assert.InRange(last.position.z - z, 1.2f, 1f + v * 0.02f);
    }

    [Fact]
    public void ABeamScansWhileFireIsHeldSpendingItsAmmoByTheSecond() {
        var ship = Begin(before: () => {
            var beam = Resources.Load<GameObject>("Prefabs/Beam").AddComponent<PrjBeam_View>();
            Child(beam.gameObject, "Sparks").AddComponent<ParticleSystem>();
            Child(beam.gameObject, "Trail").AddComponent<LineRenderer>();
            SetAll(Child(Resources.Load<GameObject>("Prefabs/Players/Brute"), "Beam").AddComponent<WeaponBeam_View>(),
                "_projectile", beam, "_ammoType", AmmoType.ENERGY, "_ammoCost", 10f);
        });
        float Energy() => Get<Dictionary<AmmoType, float>>(ship.GetComponent<Player_Mediator>(), "_ammo")[AmmoType.ENERGY];
        AmmoPickup.Drop(AmmoType.ENERGY, 5, Vector3.back * 20f, Quaternion.identity, 0);
        SetAxis(0, INAMES.MOVE_Z, -1f);
        Frames(100);
        SetAxis(0, INAMES.MOVE_Z, 0f);
        SetButton(0, INAMES.FIRE_1, true);
        Frames(10);
        var trail = ship.GetComponentInChildren<PrjBeam_View>().GetComponentInChildren<LineRenderer>();
        Assert.True(trail.enabled);
        Assert.Equal(new Vector3(0, 0, 500), Get<Vector3[]>(trail, "_positions")[1]);
        Assert.Equal(3f, Energy(), 1);
        Frames(30);
        Assert.True(Energy() < 0.2f && !trail.enabled);
        Assert.Single(Object.FindObjectsOfType<Projectile_View>());
    }

    [Fact]
    public void AMobFliesToThePlayerAndFiresWhileItHasThePlayerInAngleAndSight() {
        // Each tick: it turns to the player, fires while the player is in angle and sight, and
        // then closes in.
        var hunt = new Tree();
        foreach (var (a, f) in new (IActionClass, float)[] { (new StopShooting(), 0), (new StopThrusting(), 0), (new PollPlayer(), 100),
                (new SetTargetAsPlayer(), 0), (new RotateToTarget(), 30), (new TargetInAngle(), 10), (new TargetVisible(), 0),
                (new StartShooting(), 0), (new TargetDistanceGreaterThan(), 1), (new ThrustToTarget(), 0) })
            hunt.Add(a, "p", f);
        Library.Design("Hunt", hunt);
        var ship = Begin("Hunt").transform;
        var mob = main.GetComponentsInChildren<AIChassis_Mediator>().OrderBy(m => Vector3.Distance(m.transform.position, ship.position)).First().transform;
        int fired = 0;
        mob.GetComponent<AIChassis_Mediator>().input.onFire1.AddListener(e => fired++);
        Frames(10);
        Assert.True(Vector3.Angle(mob.forward, ship.position - mob.position) > 30f && fired == 0);
        float near = 9f;
        for (int i = 0; i < 100; i++, Frames(1)) near = Mathf.Min(near, Vector3.Distance(mob.position, ship.position));
        Assert.True(near < 1.5f && fired > 0);
    }

    [Fact]
    public void MobsInOtherRoomsPathThroughTheExitsToThePlayerAndSeeItOnlyThroughOpenings() {
        // Each tick: it turns to the player; in angle, it flies along its path to the player and
        // fires while it sees the player.
        var tree = new Tree();
        foreach (var (a, s, f, c) in new (IActionClass, string, float, string)[] { (new StopShooting(), "", 0, ""), (new StopThrusting(), "", 0, ""),
                (new PollPlayer(), "", 100, ""), (new SetTargetAsPlayer(), "p", 0, ""), (new RotateToTarget(), "p", 30, ""), (new TargetInAngle(), "p", 10, ""),
                (new PathToTarget(), "p", 0, "way"), (new NextPathToTarget(), "next", 0, "way"), (new ThrustToTarget(), "next", 0, ""),
                (new TargetVisible(), "p", 0, ""), (new StartShooting(), "", 0, "") })
            tree.Add(a, s, f, c);
        Library.Design("Path", tree);
        var ship = Begin("Path").transform;
        var mobs = main.GetComponentsInChildren<AIChassis_Mediator>();
        var firedAt = new Dictionary<AIChassis_Mediator, Vector3>();
        foreach (var m in mobs) m.input.onFire1.AddListener(e => firedAt.TryAdd(m, m.transform.position));
        // Seed 7: a mob in the room above and one in the room ahead see the player through both
        // rooms' openings; the mobs two rooms up and two ahead have walls in the way.
        var spawns = new[] { new Vector3(-3, 12, 0), new Vector3(0, 3, 12), new Vector3(3, 24, 0), new Vector3(-3, 0, 24) };
        var at = spawns.Select(p => mobs.Single(m => Vector3.Distance(m.transform.position, p) < 0.1f)).ToArray();
        var near = new[] { float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue };
        for (int i = 0; i < 150; i++, Frames(1))
            for (int j = 0; j < 4; j++) near[j] = Mathf.Min(near[j], Vector3.Distance(at[j].transform.position, ship.position));
        Assert.True(Vector3.Distance(firedAt[at[0]], spawns[0]) < 1f && Vector3.Distance(firedAt[at[1]], spawns[1]) < 1f);
        // The hidden ones, turned to the player where they spawned, fire only once on their way.
        Assert.True(Vector3.Distance(firedAt[at[2]], spawns[2]) > 1f && Vector3.Distance(firedAt[at[3]], spawns[3]) > 1f);
        Assert.True(near[2] < 2.5f && near[3] < 2.5f);
    }
}
