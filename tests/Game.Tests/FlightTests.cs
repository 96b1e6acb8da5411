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
    /// Mission1 from the start, its ship and mob prefabs holding their modules as children: an
    /// engine; the ship its camera rig too, the mob its body and mind.
    /// </summary>
    Rigidbody Begin(string tree = "", System.Action before = null) {
        main = StartGame(app => {
            app.aiRate = 0.1f;
        });
        gen = Mission(main, 7);
        GameObject ship = null;
        foreach (var path in new[] { "Prefabs/Ships/ArmorMob", "Prefabs/Players/Brute" }) {
            ship = Resources.Load<GameObject>(path);
            Child(ship, "Engine").AddComponent<ShipEngine_View>();
        }
        var mob = Resources.Load<GameObject>("Prefabs/Ships/ArmorMob");
        mob.AddComponent<Rigidbody>().useGravity = false;
        mob.AddComponent<SphereCollider>();
        mob.AddComponent<MobAgent>().treeName = tree;
        ship.layer = LayerMask.NameToLayer("Props");
        var cam = Child(Add<CameraController>(ship, "Rig").gameObject, "Cam");
        cam.AddComponent<Camera>();
        cam.AddComponent<FovHandler>();
        cam.AddComponent<DirectionalBlur>();
        cam.AddComponent<WorldCam>();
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
    public void AMobFliesToThePlayerAsItsTreeSteersIt() {
        // Each tick: it turns to the player and, once the player is in angle and sight, closes in.
        var hunt = new Tree();
        foreach (var (a, f) in new (IActionClass, float)[] { (new StopThrusting(), 0), (new PollPlayer(), 100),
                (new SetTargetAsPlayer(), 0), (new RotateToTarget(), 30), (new TargetInAngle(), 10), (new TargetVisible(), 0),
                (new TargetDistanceGreaterThan(), 1), (new ThrustToTarget(), 0) })
            hunt.Add(a, "p", f);
        Library.Design("Hunt", hunt);
        var ship = Begin("Hunt").transform;
        var mob = main.GetComponentsInChildren<AIChassis_Mediator>().OrderBy(m => Vector3.Distance(m.transform.position, ship.position)).First().transform;
        Frames(10);
        Assert.True(Vector3.Angle(mob.forward, ship.position - mob.position) > 30f);
        float near = 9f;
        for (int i = 0; i < 100; i++, Frames(1)) near = Mathf.Min(near, Vector3.Distance(mob.position, ship.position));
        Assert.True(near < 1.5f);
    }
}
