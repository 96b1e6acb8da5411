/*
 * Combat tests in a started game: projectiles, splash, beams, clusters, special shots, damage
 * zones, effects, and full-level fights between the player and mobs. The constructor clears the
 * recorded one-shot sounds and starts the game with projectile layers and masks set, so every test
 * sees the same collision rules. Put, Mob, Child and Body place scene objects with colliders and
 * rigidbodies; Shot builds an inactive projectile whose private fields are set by name, and Fire
 * activates and launches it. Level builds Mission1 with a behaviour tree made from given leaves,
 * and TakePerk writes Perk1's fields before dispatching it. Assertions read hits, health, sounds,
 * positions and private fields after a counted number of frames.
 */
using System.Collections.Generic;
using Behave.Runtime;
using System.Linq;
using System.Reflection;
using FMOD.Studio;
using FMODUnity;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// main is the game root from the constructor; every helper parents its objects under it.
/// </summary>
public class CombatTests : SceneTest {
    /// <summary>
    /// Env, Props and PPrj are layer names; player and enemy shots share the PPrj layer.
    /// </summary>
    const string Env = "Environment", Props = "Props", PPrj = "Transparent";
    readonly GameObject main;

    public CombatTests() {
        RuntimeManager.oneShots.Clear();
        // Player shots collide with the environment, props, enemy shields and their own layer;
        // enemy shots only with the first two; props can be passed through, and auto-aim looks at
        // props. psPFast is the speed that P_FAST stands for.
        main = StartGame(app => {
            app._projectileLayers = new ProjectileLayers {
                playerPrjLayer = PPrj, playerPrjCol = LayerMask.GetMask(Env, Props, "EnemyShields", PPrj),
                enemyPrjLayer = PPrj, enemyPrjCol = LayerMask.GetMask(Env, Props), penetratableLayers = LayerMask.GetMask(Props) };
            app._shieldTag = "Shield"; app.psPFast = 50f; app._autoaimLayers = LayerMask.GetMask(Props);
        });
    }

    /// <summary>
    /// Environment layer and a box collider are the defaults; a sphere collider is chosen for round
    /// targets.
    /// </summary>
    GameObject Put(string name, float x, float y, float z, string layer = Env, bool sphere = false) {
        var go = Child(main.transform, name);
        go.transform.position = new Vector3(x, y, z);
        go.layer = LayerMask.NameToLayer(layer);
        if (sphere) go.AddComponent<SphereCollider>(); else go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>A mob's chassis, as a target that keeps its hits.</summary>
    AIChassis_Mediator Mob(string name, float x, float y, float z, bool sphere = false, string layer = Props) {
        // The mediator is read after the view is added, so it is expected to come with the view.
        return Put(name, x, y, z, layer, sphere).AddComponent<AIChassis_View>().GetComponent<AIChassis_Mediator>();
    }

    static GameObject Child(Component parent, string name) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Gravity is off so the velocity read after a hit comes only from the push.
    /// </summary>
    static Rigidbody Body(Component c) {
        var body = c.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        return body;
    }

    /// <summary>
    /// fields come in name and value pairs, like "_bounces", 2.
    /// </summary>
    T Shot<T>(float x, float y, float z, params object[] fields) where T : Projectile_View {
        var go = Child(main.transform, typeof(T).Name);
        // The object stays inactive while the projectile is added and set, so its fields are in
        // place before Unity runs the component's start-up code.
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, z);
        var p = go.AddComponent<T>();
        // Every shot defaults to a path ray at P_FAST; later pairs in fields may replace either.
        Set(Set(p, "_mode", ProjectileMode.PATHRAY), "prjSpeed", ProjectileSpeed.P_FAST);
        for (int i = 0; i < fields.Length; i += 2) Set(p, (string)fields[i], fields[i + 1]);
        return p;
    }

    static T Fire<T>(T p, float damage = 10, float splash = 0) where T : Projectile_View {
        p.gameObject.SetActive(true);
        p.ForceDamagerData("player", "blaster");
        // A discrete hit of damage with a fire rate of 1, fired by player one, the other arguments
        // left null.
        p.Fire(new ProjectileData { damage = damage, isDiscrete = true, fireRate = 1, splash = splash }, Vector3.zero, null, null, null, null, PlayerID.ONE);
        return p;
    }

    [Fact]
    public void ShotFliesHitsDamagesThroughADummyPushesAndCounts() {
        // The crate on Props holds a crystal core that the DummyDamageable passes hits on to.
        var crate = Put("Crate", 0, 0, 10, Props);
        var body = Body(crate.transform);
        var core = Child(crate.transform, "Core");
        var env = core.AddComponent<EnvironmentDamageable>();
        env.damageableType = EnvironmentDamageableType.CRYSTAL;
        env._spawnOnHit = (GameObject)Resources.Load("FX/Spark");
        // The crate is turned off while the dummy is added so its damageable is set before the
        // component starts.
        crate.SetActive(false);
        crate.AddComponent<DummyDamageable>().damageable = core;
        crate.SetActive(true);

        var shot = Fire(Shot<Projectile_View>(0, 0, 0, "_hitSound", "event:/hit", "_minForce", 200f, "_maxForce", 200f));
        Frames(9);
        // Nine frames carry the shot 9 units, one unit a frame at this speed.
        Assert.Equal(9f, shot.transform.position.z, 3);
        Frames(1);
        Assert.True(shot == null);
        // Its own hit sound plays first, then the crystal's sound from the damaged core.
        Assert.Equal(new[] { "event:/hit", "event:/SFX/crystal_explosion" }, RuntimeManager.oneShots.Select(s => s.path));
        // The spark appears where the shot met the crate's near face, half a unit before its
        // centre at 10.
        Assert.Equal(new Vector3(0, 0, 9.5f), Object.FindObjectsOfType<Transform>().Single(t => t.name == "Spark(Clone)").position);
        // With min and max force both 200, the push leaves the crate a velocity of 4 along the
        // shot.
        Assert.Equal(4f, body.velocity.z, 3);
        var stats = Get<Dictionary<PlayerID, Dictionary<StatName, StatNameData>>>(Binder(main).GetInstance<IStatsMgr>(), "_stats");
        // The hit is counted for player one under the environment crystal tag.
        Assert.Equal(1f, stats[PlayerID.ONE][StatName.ROUNDS_HIT].cats[StatCat.ENEMY].tags[LangText.ToCompKey("environment", "CRYSTAL")].total);
    }

    [Fact]
    public void ShotPassesOwnLayerStopsAtShield_ScansHitAsModeSays() {
        // A body on the shots' own layer sits in the path at 3 and the shield's face is at 5.5.
        Put("OtherShot", 0, 0, 3, PPrj);
        Put("Shield", 0, 0, 6, "EnemyShields").tag = "Shield";
        var shot = Fire(Shot<Projectile_View>(0, 0, 0, "_hitSound", "event:/hit"));
        Frames(5);
        // Five frames past the other shot and no sound yet, so that one was not hit.
        Assert.Empty(RuntimeManager.oneShots);
        Frames(1);
        Assert.True(shot == null);
        Assert.Single(RuntimeManager.oneShots);

        // The mob's box spans x 0.4 to 0.6, beside the line along x 0.
        var narrow = Mob("Narrow", 0.5f, 10, 5);
        narrow.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
        Fire(Shot<Projectile_View>(0, 10, 0, "_mode", ProjectileMode.HITSCAN));
        Frames(1);
        // A hitscan ray along that line misses it.
        Assert.Empty(narrow.hits);
        Fire(Shot<Projectile_View>(0, 10, 0, "_mode", ProjectileMode.SPHERESCAN, "_castRadius", 0.5f));
        Frames(1);
        // A sphere of radius 0.5 reaches the face at 0.4, so the sphere scan hits.
        Assert.Single(narrow.hits);
    }

    [Fact]
    public void ShotBouncesWeakerThenDies_AnotherDiesOfLifetime() {
        // WallA's face is at 4.5 and WallB's at -2.7.
        Put("WallA", 0, 0, 5);
        Put("WallB", 0, 0, -3.2f);
        // Two bounces, each halving speed and damage, a ricochet sound on every one.
        var shot = Fire(Shot<Projectile_View>(0, 0, 0, "_bounce", true, "_bounces", 2, "_bounceSpeedFactor", 0.5f, "_bounceDmgFactor", 0.5f,
            "_ricochet", "event:/ricochet", "_ricochets", true, "_ricochetChance", 1f, "_postBounceAA", true));
        // The second shot is far to the side and only its lifetime of 0.1 s can end it.
        var old = Fire(Shot<Projectile_View>(10, 0, 0, "_lifetime", 0.1f));
        Frames(4);
        // Four frames are still inside the lifetime; two more frames later it is gone.
        Assert.True(old != null);
        Frames(1);
        Assert.Equal(-1f, shot.transform.forward.z, 3);
        // After the first bounce the shot faces back and its 10 damage is now 5.
        Assert.Equal(5f, shot.damage);
        Frames(2);
        Assert.True(old == null);
        // Moving back at the halved speed it is at 4 two frames later.
        Assert.Equal(4f, shot.transform.position.z, 3);
        // The last bounce turns it back too; the hit after it kills it.
        Frames(20);
        Assert.Equal(-1.5f, shot.transform.position.z, 3);
        Frames(30);
        Assert.True(shot == null);
        // Three ricochet sounds, one per bounce and one on the hit after the last.
        Assert.Equal(3, RuntimeManager.oneShots.Count(s => s.path == "event:/ricochet"));
    }

    [Fact]
    public void SplashFallsOffWithDistanceInItsRadius() {
        ((ExplosionSplashFX)Resources.Load("FX/ExplosionSplash", typeof(ExplosionSplashFX))).gameObject.AddComponent<MeshRenderer>();
        Put("Wall", 0, 0, 5);
        // Near is 1.3 from the shot's start, Far is off to the side, Out lies behind the start.
        AIChassis_Mediator near = Mob("Near", 0, 0, 2.5f, true), far = Mob("Far", 3, 0, 3.5f, true), outside = Mob("Out", 0, 0, -2, true);
        var body = Body(near);

        // The shot carries a splash radius of 1 and hits the wall almost at once.
        Fire(Shot<Projectile_View>(0, 0, 3.8f), splash: 1);
        Frames(2);
        // The near mob takes 4.375 of the 10, the far one less, and the mob outside the radius
        // none.
        Assert.Equal(4.375f, near.hits.Single().damage, 3);
        Assert.Equal(2.88f, far.hits.Single().damage, 2);
        Assert.Empty(outside.hits);
        // The splash pushes the near mob back, away from the wall.
        Assert.True(body.velocity.z < 0);
    }

    [Fact]
    public void BeamDamagesWhatItScansDrawsThereAndFades() {
        var target = Mob("Target", 0, 0, 5);
        // A rigid beam with sparks and a trail line as children.
        var beam = Shot<PrjBeam_View>(0, 0, 0, "_mode", ProjectileMode.RIGID);
        var sparks = Child(beam, "Sparks").AddComponent<ParticleSystem>();
        var trail = Child(beam, "Trail").AddComponent<LineRenderer>();
        beam.gameObject.SetActive(true);
        beam.ForceDamagerData("player", "beam");
        void Shoot() { beam.Fire(new ProjectileData { damage = 10, fireRate = 1 }, Vector3.zero, null, null, null, null, PlayerID.ONE); Frames(1); }
        beam.OnStartFire();
        Shoot();
        // At dT 0.5 the beam deals half its 10 over the frame.
        beam.dT = 0.5f;
        Shoot();

        // Only one hit is kept, and it is the 5.
        Assert.Equal(5f, target.hits.Single().damage);
        // The trail's end is drawn at the face of the target, 4.5.
        Assert.Equal(new Vector3(0, 0, 4.5f), Get<Vector3[]>(trail, "_positions")[1]);
        Assert.True(sparks.emission.enabled);
        // Ending the fire stops the sparks at once; the trail goes off seven frames later.
        beam.OnEndFire();
        Assert.False(sparks.emission.enabled);
        Frames(7);
        Assert.False(trail.enabled);
    }

    [Fact]
    public void ClusterBurstsIntoWeakerBombletsAndSavesRoundsFired() {
        var bomblet = (Projectile_View)Resources.Load("Prefabs/Bomblet", typeof(Projectile_View));
        bomblet.gameObject.AddComponent<SphereCollider>();
        Set(Set(bomblet, "_mode", ProjectileMode.PATHRAY), "prjSpeed", ProjectileSpeed.P_FAST);
        Put("Wall", 0, 0, 5);
        // A cluster shot of 100 damage bursts into three bomblets on the wall.
        Fire(Shot<PrjCluster_View>(0, 0, 0, "_clusterPrj", bomblet, "_clusters", 3), 100);
        Frames(5);

        var bomblets = Object.FindObjectsOfType<Projectile_View>();
        Assert.Equal(3, bomblets.Length);
        // Each bomblet carries 20.
        Assert.All(bomblets, b => Assert.Equal(20f, b.damage, 3));
        var saved = ((StatsDataServiceExt)Binder(main).GetInstance<IStatsDataService>()).savedRunStats;
        // The three bomblets count as rounds fired in the saved run stats.
        Assert.Equal(3f, saved[StatName.ROUNDS_FIRED].totals.total);
    }

    [Fact]
    public void KnuckleballWobbles_MagPullsOnlyToSeenTarget() {
        // A fixed seed makes the knuckleball's wobble the same every run.
        Random.InitState(1);
        var knuckle = Shot<PrjKnuckleball_View>(0, 0, 0, "_kickTorque", 0f);
        var mag = Shot<PrjMag_View>(0, 20, 0, "_aaTrack", true, "_aaLookAtTarget", false);
        var blind = Shot<PrjMag_View>(0, 40, 0, "_aaTrack", true, "_aaLookAtTarget", false);
        foreach (Projectile_View p in new Projectile_View[] { knuckle, mag, blind }) Body(p);
        // A long wall at x -2.5 stands between the blind shot and its target on the left.
        Put("Wall", -2.5f, 40, 0).GetComponent<BoxCollider>().size = new Vector3(1, 1, 40);
        Fire(knuckle);
        // The seen target is to the right and ahead, with nothing in the way.
        Fire(mag).AutoAim(Put("Seen", 5, 20, 10, Props).transform, 50);
        Fire(blind).AutoAim(Put("Hidden", -5, 40, 0, Props).transform, 50);
        Frames(12);

        Assert.True(Vector3.Scale(knuckle.transform.position, new Vector3(1, 1, 0)).magnitude > 1e-4f);
        Assert.NotEqual(0f, knuckle.GetComponent<Rigidbody>().angularVelocity.z);
        // The seen target pulls the mag shot to the right; the blind one does not move sideways.
        Assert.True(mag.transform.position.x > 0f);
        Assert.Equal(0f, blind.transform.position.x);
    }

    [Fact]
    public void ShockpulseOscillates_ChargeHitsEachOnceWithFalloff() {
        var pulse = Shot<PrjShockpulse>(0, 0, 0);
        var trail = Child(pulse, "Trail").AddComponent<ParticleSystem>();
        Fire(Set(pulse, "_shockTrail", trail));
        // The trail's start size is sampled once a frame for seven frames.
        var sizes = Enumerable.Range(0, 7).Select(i => { Frames(1); return trail.startSize; }).ToList();
        Assert.Equal(sizes[1], sizes[6], 3);
        // Frames 1 and 6 give the same size and frame 3 another, so the size goes up and down.
        Assert.NotEqual(sizes[1], sizes[3]);

        // The ship fires the charge; A and C sit 2 and 4 to the sides, B 4 ahead.
        AIChassis_Mediator ship = Mob("Ship", 0, -22, 0), a = Mob("A", 2, -20, 0, true), b = Mob("B", 0, -20, 4, true), c = Mob("C", -4, -20, 0, true);
        var body = Body(a);
        // The wall at x -2.5 stands between the charge and C.
        Put("Wall", -2.5f, -20, 0);
        var charge = Shot<PrjShockpulseCharge>(0, -20, 0, "_distance", 5f);
        Set(charge, "_shockEffect", Child(charge, "Shock")).gameObject.SetActive(true);
        var weapon = Child(ship, "Charger").AddComponent<WeaponSecondary_View>().GetComponent<WeaponSecondary_Mediator>();
        // A charged shot of 10 at a charge factor of 0.5, with the weapon and the ship as its
        // source.
        charge.Fire(new ProjectileData { damage = 10, isDiscrete = true, fireRate = 1, chargeFactor = 0.5f }, Vector3.zero, weapon, ship, null, null, PlayerID.ONE);
        Frames(4);
        // A, well inside the distance, takes the full 10.
        Assert.Equal(10f, a.hits.Single().damage);
        // Past the shoulder, at 80% of the distance, the falloff leaves 40%.
        Assert.Equal(4f, b.hits.Single().damage, 3);
        // A, with a body, is pushed along x at 6.
        Assert.Equal(6f, body.velocity.x, 3);
        Frames(3);
        Assert.True(charge == null);
        // Three more frames and the charge is gone; A was hit once, C behind the wall and the
        // firing ship never.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { a.hits.Count, c.hits.Count, ship.hits.Count });
    }

    [Fact]
    public void DamageZoneHurtsAtItsRate_OneHitZoneHitsLayersOnce() {
        // The sphere's radius 0.5 scaled by 4 makes a zone of radius 2 around the origin; the
        // crate at 1 is inside.
        var lava = Put("Lava", 0, 0, 0, Env, true);
        lava.transform.localScale = Vector3.one * 4;
        lava.GetComponent<SphereCollider>().isTrigger = true;
        Set(lava.AddComponent<DamageZone>(), "_radialForce", 10f);
        var crate = Mob("Crate", 0, 0, 1);
        var body = Body(crate);
        // A second collider doesn't double the hits.
        Child(crate.transform, "Hull").AddComponent<SphereCollider>();
        Frames(40);
        // Forty frames give three hits of 5.
        Assert.Equal(new[] { 5f, 5f, 5f }, crate.hits.Select(h => h.damage));
        // The radial force of 10 pushes the crate out at 0.6.
        Assert.Equal(0.6f, body.velocity.z, 3);
        crate.transform.position = new Vector3(0, 0, 10);
        Frames(60);
        // Out of the zone the crate takes no more hits.
        Assert.Equal(3, crate.hits.Count);
        // Entered while the zone is off, then again once it is on: it hurts again.
        var lavaZone = lava.GetComponent<DamageZone>();
        lavaZone.enabled = false;
        crate.transform.position = new Vector3(0, 0, 1);
        Frames(5);
        lavaZone.enabled = true;
        crate.transform.position = new Vector3(0, 0, 10);
        Frames(5);
        crate.transform.position = new Vector3(0, 0, 1);
        Frames(5);
        // Only the entry made while the zone is on adds a hit, making four.
        Assert.Equal(4, crate.hits.Count);

        var burst = Child(main.transform, "Burst");
        burst.transform.position = new Vector3(20, 0, 0);
        // A one-hit zone with no collider of its own; its reach is set by the damage zone itself.
        var zone = Set(burst.AddComponent<DamageZone>(), "_oneHit", true);
        // Rock is nearer but on the environment layer, Near farther but on props.
        AIChassis_Mediator near = Mob("Near", 25, 0, 0), rock = Mob("Rock", 22, 0, 0, layer: Env);
        Frames(3);
        Assert.Equal(15f, near.hits.Single().damage);
        Assert.Empty(rock.hits);
        // After its one burst of 15 to Near, skipping the rock, the zone turns itself off.
        Assert.False(zone.enabled);
    }

    [Fact]
    public void TracerPersistsAndFades_FXRunLightsAndSound() {
        Put("Wall", 0, 0, 5);
        var shot = Shot<Projectile_View>(0, 0, 0);
        // The tracer stays 0.04 s after it is drawn.
        var tracer = Set(Child(shot, "Tracer").AddComponent<HitscanTracer>(), "sustain", 0.04f);
        var lamp = Child(shot, "Lamp").AddComponent<Light>();
        lamp.enabled = false;
        Fire(Set(shot, "_lights", new[] { lamp }));
        // The shot's lights are turned on when it fires.
        Assert.True(lamp.enabled);
        Frames(5);
        // When the shot dies at the wall the tracer is taken off it, drawn to the wall's face at
        // 4.5.
        Assert.Null(tracer.transform.parent);
        Assert.Equal(new Vector3(0, 0, 4.5f), Get<Vector3[]>(tracer.GetComponent<LineRenderer>(), "_positions")[1]);
        Frames(8);
        // Eight frames later the tracer is gone too.
        Assert.True(tracer == null);

        var vent = new GameObject("Vent");
        var ps = vent.AddComponent<ParticleSystem>();
        ps.Stop();
        var emitter = Set(vent.AddComponent<StudioEventEmitter>(), "_event", "event:/vent");
        // The emitter fires once after a random time between 0.1 and 0.2 s, starting both the
        // stopped particles and the event.
        Set(Set(vent.AddComponent<EmitAfterRandomTime>(), "_min", 0.1f), "_max", 0.2f);
        Frames(12);
        Assert.True(ps.IsAlive());
        var state = PLAYBACK_STATE.STOPPED;
        Get<EventInstance>(emitter, "_instance").getPlaybackState(ref state);
        Assert.Equal(PLAYBACK_STATE.PLAYING, state);
    }

    [Fact]
    public void LightShaftsHalveForLowQualityAndComeBack_UntilTheirLightGoes() {
        var light = Child(main.transform, "Light");
        var shafts = light.AddComponent<LightShafts>();
        light.AddComponent<LightShaftHelper>();
        // The low quality flag is written through the settings writer, and the shafts follow each
        // change.
        var low = Binder(main).GetInstance<ISettingWriter<bool>>(SPerf.bLOW_QUALITY_VOLUMETRICS);
        low.val = true;
        // Low quality halves the shadow map resolution and both epipolar counts.
        Assert.Equal((512, 128, 128), (shafts.m_ShadowmapRes, shafts.m_EpipolarSamples, shafts.m_EpipolarLines));
        low.val = false;
        Assert.Equal((1024, 256, 256), (shafts.m_ShadowmapRes, shafts.m_EpipolarSamples, shafts.m_EpipolarLines));
        Object.Destroy(light);
        Frames(1);
        low.val = true;
        // Once the light object is destroyed a setting change no longer reaches its shafts.
        Assert.Equal(1024, shafts.m_ShadowmapRes);
    }

    [Fact]
    public void StreamerFliesAsFarAtAnyFrameRate_ArcsJitterBothWays() {
        // The run is done at full and half time scale.
        foreach (float scale in new[] { 1f, 0.5f }) {
            Time.timeScale = scale;
            var streamer = new GameObject("Streamer", typeof(ParticleSystem)).AddComponent<ExplosionStreamer>();
            SetAll(streamer, "_minSpeed", 10f, "_maxSpeed", 10f, "_maxRotRate", 0f);
            // At half scale twice the frames give the same game time.
            Frames((int)(110 / scale));
            // Slowing from 10 to rest over 2 s.
            Assert.Equal(10f, streamer.transform.position.magnitude, 0);
        }
        var xs = new List<float>();
        // Ten arcs to a point 20 ahead; their line points spread to both sides of x 0.
        for (int i = 0; i < 10; i++) {
            var arc = new GameObject("Arc", typeof(LineRenderer)).AddComponent<AutoAimFX>();
            arc.Fire(Vector3.forward * 20f, main.transform);
            xs.AddRange(Get<Vector3[]>(arc.GetComponent<LineRenderer>(), "_positions").Select(p => p.x));
        }
        Assert.True(xs.Min() < -0.5f && xs.Max() > 0.5f);
    }

    /// <summary>
    /// Mission1 from the start (seed 7: a mob 3 to the left of the player's start, another 3 above and
    /// 12 ahead), its ship and mobs armed, the mobs running a tree of the leaves given; before makes
    /// the level's and prefabs' other parts. Gives the player.
    /// </summary>
    Player_Mediator Level(System.Action<GameObject> before, params (IActionClass, string, float)[] leaves) {
        var tree = new Tree();
        foreach (var (a, s, f) in leaves) tree.Add(a, s, f);
        Library.Design("Tree", tree);
        var gen = Mission(main, 7);
        Arm("Tree");
        // The action runs before Generate, so edits to the level and prefabs are in the generated
        // level.
        before(gen.gameObject);
        Generate(main);
        return main.GetComponentInChildren<Player_Mediator>();
    }

    /// <summary>
    /// Health is read from the player's private field.
    /// </summary>
    static float Health(Player_Mediator p) { return Get<float>(p, "_health"); }

    [Fact]
    public void AMobTelegraphsThenFiresAtThePlayerWhoseHealthFallsByItsShots() {
        var player = Level(level => {
            var mob = Resources.Load<AIChassis_View>("Prefabs/Ships/ArmorMob");
            mob.preFireFX = Child(mob, "Telegraph");
            mob.preFireFX.SetActive(false);
            var em = Child(mob.preFireFX.AddComponent<MobTelegraphFX>(), "Glow").AddComponent<ParticleSystem>().emission;
            em.enabled = false;
        }, (new PollPlayer(), "", 100), (new SetTargetAsPlayer(), "p", 0), (new TargetVisible(), "p", 0), (new RotateToTarget(), "p", 30),
            (new TargetInAngle(), "p", 5), (new PreFire(), "", 1), (new Wait(), "w", 0.2f), (new StartShooting(), "", 0));
        // The mob 3 to the left of the player's start.
        var mob = main.GetComponentsInChildren<AIChassis_Mediator>().Single(m => m.transform.position == new Vector3(-3, 0, 0));
        var glow = mob.GetComponentInChildren<ParticleSystem>(true);
        bool firing = false;
        mob.input.onFire1.AddListener(e => firing = true);
        int shown = -1, fired = -1;
        // Frame by frame, the first frame the telegraph glow shows and the first frame the mob
        // fires are noted, up to 200 frames.
        for (int i = 0; i < 200 && fired < 0; i++) {
            Frames(1);
            if (shown < 0 && glow.emission.enabled) shown = i;
            if (firing) fired = i;
        }
        // The glow must show at least ten frames before firing.
        Assert.InRange(shown, 0, fired - 10);
        Frames(10);
        // Ten frames on, the mob's shots have taken 10 from the player's health.
        Assert.Equal(90f, Health(player));
    }

    [Fact]
    public void ThePlayersShotsAndSplashWoundAndPushMobs_AMobHitCallsItsReinforcements_AtZeroAMobGoes() {
        var portal = new Vector3(0, 3, 3);
        Level(level => {
            // The Brute's gun deals 30 with a splash radius of 1 and costs no ammo.
            var gun = Resources.Load<GameObject>("Prefabs/Players/Brute").GetComponentInChildren<WeaponPrimary_View>(true);
            SetAll(gun, "_damage", 30f, "_splash", 1f, "_ammoCost", 0f);
            Resources.Load<ExplosionSplashFX>("FX/ExplosionSplash").gameObject.AddComponent<MeshRenderer>();
            // An ArmorMob calls one light mob when hit.
            Resources.Load<MobAgent>("Prefabs/Ships/ArmorMob").reinforcements = new[] { MobPoolName.LIGHT };
            var room = Resources.Load<Room>("Rooms/RoomA");
            var spawners = new[] { Child(room.gameObject, "portal", new Vector3(3, 0, 3)), Child(level, "ahead", new Vector3(0, 0, 9)) }
                .Select(go => go.AddComponent<MobSpawner>()).ToArray();
            // The portal spawner is only manual, to be triggered by the tree's SpawnManualMobs2
            // leaf for RoomA.
            room.manualMobs2 = new[] { spawners[0] };
            spawners[0].auto = false;
            spawners[0].gameObject.AddComponent<ParticleSystem>();
            spawners[1].prefabName = "ArmorMob";
            foreach (var s in spawners) s.chassisType = ChassisType.SHIP;
        }, (new InverseNormalizeHealthToField(), "rage", 1), (new PollMobHit(), "hit", 0), (new IsFieldBool(), "hit", 1),
            (new SpawnManualMobs2(), "RoomA", 1), (new GatherSwarm(), "", 15));
        // A mob is found by exact position, or null if none.
        AIChassis_Mediator Mob(Vector3 at) => main.GetComponentsInChildren<AIChassis_Mediator>().FirstOrDefault(m => m.transform.position == at);
        AIChassis_Mediator target = Mob(new Vector3(0, 0, 9)), above = Mob(new Vector3(0, 3, 12));
        // Before any shot no mob stands at the portal.
        Assert.Null(Mob(portal));
        Rewired.VirtualDevice.SetButton(0, INAMES.FIRE_1, true);
        Frames(12);
        // The first shot: its 30 and its splash's 15; the splash reaches the mob above too.
        Assert.Equal(55f, target.health);
        // Rage is 1 minus health over 100: 1 - 55/100 = 0.45.
        Assert.Equal(0.45f, (float)target.GetComponent<MobAgent>().blackboard.Fetch("rage"), 3);
        // The target was pushed forward and the mob above lost health to the splash.
        Assert.True(target.rb.velocity.z > 0f && above.health < 100f);
        Frames(40);
        Assert.True(target == null && target.isDead);
        // Each mob hit called its help through the first room's portal, each a mob of its pool.
        Assert.NotNull(Mob(portal));
    }

    /// <summary>The player takes Perk1, its prefab's fields given as JSON.</summary>
    void TakePerk(Player_Mediator player, params string[] fields) {
        // The edits go onto the Perk1 prefab, so the perk the player gets carries them.
        var perk = Resources.Load<Perk>("Perks/Perk1");
        for (int i = 0; i < fields.Length; i += 2) {
            var f = typeof(Perk).GetField(fields[i], BindingFlags.NonPublic | BindingFlags.Instance);
            f.SetValue(perk, JsonConvert.DeserializeObject(fields[i + 1], f.FieldType));
        }
        // Perk1 is then added through the same signal the game uses.
        Binder(main).GetInstance<AddPerkSignal>().Dispatch("Perk1", player);
    }

    [Fact]
    public void AHurtShipRegainsHealthAfterTheDelayUpToTheLimit_APerksRegenChangesFollow() {
        var player = Level(level => {
            SetAll(Resources.Load<Player_View>("Prefabs/Players/Brute"), "healthRegenDelay", 1f, "healthRegenLimitFrac", 0.95f);
            var lava = Child(level, "Lava", new Vector3(0, 0, 3));
            lava.AddComponent<SphereCollider>().radius = 1.5f;
            lava.GetComponent<SphereCollider>().isTrigger = true;
            lava.AddComponent<DamageZone>();
        });
        // Gain reads the health rise over the given frames.
        float Gain(int frames) { float h = Health(player); Frames(frames); return Health(player) - h; }
        // Flying through the lava, hit twice, the last about 0.7 s on: 1 s later it regains 5 a second.
        Rewired.VirtualDevice.SetAxis(0, INAMES.MOVE_Z, 1f);
        Frames(60);
        // Two lava hits of 5 take 100 to 90.
        Assert.Equal(90f, Health(player));
        Frames(30);
        // Five frames at 5 a second give 0.5, so five frames are 0.1 s here.
        Assert.Equal(0.5f, Gain(5), 3);
        // 1.2 s after the hit: now 2 s of delay, 10 a second, up to 98.
        TakePerk(player, "hpRegenDelayAdd", "1", "hpRegenRateFactor", "2", "hpRegenLimitFracAdd", "0.03");
        // The delay now runs 2 s from the hit, so 20 frames more give nothing.
        Assert.Equal(0f, Gain(20));
        Frames(20);
        // With the rate doubled to 10 a second, five frames give 1.
        Assert.Equal(1f, Gain(5), 3);
        Frames(50);
        // The limit of 0.95 plus 0.03 caps health at 98.
        Assert.Equal(98f, Health(player), 3);
    }

    [Fact]
    public void APerksDamageFactorScalesTheShipsGunsShots() {
        var player = Level(level => {
            // The gun costs no ammo so it keeps firing.
            Set(Resources.Load<GameObject>("Prefabs/Players/Brute").GetComponentInChildren<WeaponPrimary_View>(true), "_ammoCost", 0f);
            var ahead = Child(level, "ahead", new Vector3(0, 0, 9)).AddComponent<MobSpawner>();
            ahead.prefabName = "ArmorMob";
            ahead.chassisType = ChassisType.SHIP;
        });
        // Perk1 adds a DAMAGE factor of 1 to the ship's modules.
        TakePerk(player, "moduleFactors", "[{type: 'DAMAGE', val: 1}]");
        var target = main.GetComponentsInChildren<AIChassis_Mediator>().Single(m => m.transform.position.z == 9);
        Rewired.VirtualDevice.SetButton(0, INAMES.FIRE_1, true);
        Frames(12);
        // After twelve frames of fire the target is at 80.
        Assert.Equal(80f, target.health);
    }

    [Fact]
    public void AnAmmoRegenPerkRefillsItsAmmo() {
        // A Brute bullet regen of 20 a second, added to the prefab before the level is built.
        var player = Level(level => Resources.Load<Player_View>("Prefabs/Players/Brute").ammoRegen.Add(new Player_View.AmmoRegen { ammoType = AmmoType.BULLET, rate = 20 }));
        // A missing bullet entry reads as 0.
        float Ammo() => Get<Dictionary<AmmoType, float>>(player, "_ammo").GetValueOrDefault(AmmoType.BULLET);
        Frames(50);
        // Without a limit raised by a perk the regen gives no ammo.
        Assert.Equal(0f, Ammo());
        TakePerk(player, "ammoRegenMods", "[{ammoType: 'BULLET', limitFracAdd: 0.5, rateFactor: 1}]");
        Frames(25);
        // Twenty-five frames (0.5 s) at 20 a second give 10 bullets.
        Assert.Equal(10f, Ammo(), 3);
        Frames(100);
        // The regen then stops at 50, the half that limitFracAdd opens.
        Assert.Equal(50f, Ammo());
    }
}
