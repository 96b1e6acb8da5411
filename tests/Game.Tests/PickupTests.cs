/*
 * Tests pickups and module handling in a running game. The constructor sets pickup looks and decay
 * rates, adds bodies, colliders and components to the pickup and module prefabs loaded from
 * Resources, and gives Brute an attractor trigger. Only then does it generate Mission1, because
 * generation instantiates those prefabs. The pickup tests drop ammo, nanite and health pickups
 * through their static Drop methods and step frames, checking scale, mesh, colour, fade timing,
 * attraction and what the player gains. The module tests dispatch signals resolved from the
 * injection binder and read slots, inventory tiles and crafting results back from the player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests : SceneTest {
    /// <summary>
    /// Shortens PRIMARY in the module and crafting tests.
    /// </summary>
    const ModuleType P = ModuleType.PRIMARY;
    readonly GameObject main;
    readonly Player_Mediator player;
    /// <summary>
    /// The player's first trigger collider, found once the level is generated; Layered uses it, so
    /// it must be set before any test drops a pickup.
    /// </summary>
    Collider attractor;

    /// <summary>
    /// The started game, its pickup and module prefabs, Brute's camera rig, and Mission1 with its rooms
    /// set apart, an event system and the player's start at the origin.
    /// </summary>
    public PickupTests() {
        // One settings object serves bullets, nanites and health shards. The two thresholds choose
        // among the meshes S, M and L, so a drop of 60 bullets is above thresholdM 50 and shows
        // "L(Clone)", as the first test asserts.
        var look = new PickupTypeSettings { color = Color.red, thresholdS = 10, thresholdM = 50, meshS = Asset("S"), meshM = Asset("M"), meshL = Asset("L") };
        main = StartGame(app => {
            // The decay rates are set before the game starts so they are in place when pickups
            // first spawn. The fade test relies on them together with the AMMO_DECAY world factor.
            app.ammoDecay = 1f; app.naniteDecay = 0.5f;
            app.pickupBulletsSettings = app.pickupNanitesSettings = app.pickupHPShardSettings = look;
        });
        var gen = Mission(main, 3);
        // Moves the generated rooms 100 units down, away from the origin where the player starts
        // and the pickups are dropped.
        gen.transform.position = Vector3.down * 100f;
        gen.GetComponentInChildren<PlayerSpawner>().transform.position = Vector3.zero;
        // The prefabs are changed in place before Generate, so every instance spawned later
        // carries the added components.
        Blank("Pickups/Blank/BlankAmmoPickup");
        foreach (var n in new[] { "Blaster", "TwinBlaster" }) Module<WeaponPrimary_View>(n);
        foreach (var n in new[] { "LightHull", "HeavyHull" }) Module<ModuleHull_View>(n);
        Module<ModuleItem_View>("RepairKit");
        Rig(Asset("Prefabs/Players/Brute"));
        Add<UnityEngine.EventSystems.EventSystem>(gen.gameObject, "Events");
        var a = Child(Asset("Prefabs/Players/Brute"), "Attractor");
        // The attractor's reach is a trigger sphere of radius 5. Its blockers are the Environment
        // layer, which the wall in the attraction test uses.
        Sphere(a, 5f, true);
        Set(a.AddComponent<PickupAttractor>(), "pickupAttractBlockers", (LayerMask)LayerMask.GetMask("Environment"));
        Generate(main);
        player = main.GetComponentInChildren<Player_Mediator>();
        // First throws if the player has no trigger collider, so a broken rig fails in the
        // constructor rather than inside a test.
        attractor = player.GetComponentsInChildren<Collider>().First(Trig);
    }

    /// <summary>
    /// With a name, this resolves the named binding, such as WorldFactor.AMMO_DECAY; without one,
    /// it resolves the unnamed binding.
    /// </summary>
    T Bound<T>(object name = null) { return name == null ? Binder(main).GetInstance<T>() : Binder(main).GetInstance<T>(name); }
    static bool Trig(Collider c) { return c.isTrigger; }
    static GameObject Asset(string path) { return Resources.Load<GameObject>(path); }

    /// <summary>
    /// Gravity is off so a pickup stays where it was dropped; the attraction test relies on an
    /// untouched drop staying at z 8.
    /// </summary>
    static GameObject Body(GameObject go) { go.AddComponent<Rigidbody>().useGravity = false; return go; }

    static SphereCollider Sphere(GameObject go, float r, bool trigger) {
        var s = go.AddComponent<SphereCollider>();
        s.radius = r; s.isTrigger = trigger;
        return s;
    }

    /// <summary>A pickup prefab: a body, a trigger and in it the container with a shell.</summary>
    static void Blank(string path) {
        var root = Body(Asset(path));
        Set(root.AddComponent<Flasher>(), "_flashCurve", new AnimationCurve(new Keyframe(0, 1, 0, 0)));
        // The radius-0.5 Body is the only solid collider. The radius-1 Trigger holds the
        // Container, and the Shell renderer sits under the Container.
        Sphere(Child(root, "Body"), 0.5f, false);
        var trigger = Child(root, "Trigger");
        Sphere(trigger, 1f, true);
        Child(Child(trigger, "Container").AddComponent<PickupContainer>().gameObject, "Shell").AddComponent<MeshRenderer>();
    }

    /// <summary>A module prefab: its mesh with a collider, and its factors.</summary>
    static void Module<T>(string name) where T : Module_View {
        var go = Asset("Prefabs/Modules/" + name);
        var mesh = Child(go, "Mesh");
        mesh.AddComponent<ModuleMesh>(); mesh.AddComponent<MeshRenderer>(); mesh.AddComponent<BoxCollider>();
        Child(go, "Factors").AddComponent<ModuleFactors>();
        // The view is added last, after its Mesh and Factors children are in place.
        go.AddComponent<T>();
    }

    /// <summary>The layers keep the attractor from touching pickup triggers.</summary>
    GameObject Layered(GameObject drop) {
        // Ignores collision only between the attractor and the drop's first trigger collider; the
        // drop's solid Body collider is not affected.
        Physics.IgnoreCollision(attractor, drop.GetComponentsInChildren<Collider>().First(Trig));
        return drop;
    }

    /// <summary>
    /// Reads the player's private ammo table; a type never added reads as 0.
    /// </summary>
    float Ammo(AmmoType t) { return Get<Dictionary<AmmoType, float>>(player, "_ammo").GetValueOrDefault(t); }
    List<IModule_Mediator> Modules(ModuleType t) { return player.modules[t].ToList(); }

    /// <summary>
    /// A slot of -1 means no slot was asked for. The method returns the last module of that type,
    /// which assumes the dispatch adds the module before it returns.
    /// </summary>
    IModule_Mediator Add(string name, ModuleType t, bool equip = false, int slot = -1) {
        Bound<AddModuleSignal>().Dispatch(player, new ModuleData { name = name, mT = t, equip = equip, slot = slot });
        return Modules(t).Last();
    }

    [Fact]
    public void AmmoAndNanitesFadeByTheirDecayRatesTimesTheWorldFactors() {
        // Doubles the world factor for ammo decay before either drop. The nanites keep their own
        // 0.5 rate.
        Bound<ISettingWriter<float>>(WorldFactor.AMMO_DECAY).val = 2f;
        var bullets = AmmoPickup.Drop(AmmoType.BULLET, 60, new Vector3(20, 0, 0), Quaternion.identity, 0);
        var nanites = AmmoPickup.Drop(AmmoType.NANITES, 5, new Vector3(-20, 0, 0), Quaternion.identity, 0);
        Frames(2);
        Assert.Equal(0.5f, nanites.transform.localScale.x);
        Assert.Equal("L(Clone)", bullets.GetComponentInChildren<AmmoPickup>().transform.GetChild(1).name);
        Assert.Equal(Color.red, bullets.GetComponentInChildren<MeshRenderer>().material.GetColor("_Color"));
        // In the window between 172 and 182 frames the nanites vanish while the bullets remain.
        // The bullets are gone within 75 frames after that.
        Frames(170);
        Assert.True(nanites && bullets);
        Frames(10);
        Assert.True(!nanites && bullets);
        Frames(75);
        Assert.True(!bullets);
    }

    [Fact]
    public void AttractorDrawsActiveAmmoPastNoBlockerAndTheTouchAddsItOnce() {
        var drop = Layered(AmmoPickup.Drop(AmmoType.BULLET, 20, new Vector3(0, 0, 8), Quaternion.identity, 0));
        var wall = Child(main, "Wall");
        // The wall sits at z 6, between the player's later spot at z 2.8 and the drop at z 8, on
        // the Environment layer that blocks attraction.
        wall.transform.position = new Vector3(0, 0, 6);
        wall.layer = LayerMask.NameToLayer("Environment");
        wall.AddComponent<BoxCollider>();
        Frames(30);
        // At z 2.8 the player is 5.2 units from the drop; the drop must not move while the wall
        // stands.
        player.transform.position = new Vector3(0, 0, 2.8f);
        Frames(10);
        Assert.True(drop && drop.transform.position.z == 8f);
        // Once the wall is gone, the drop starts moving toward the player and is taken within a
        // few frames.
        Object.Destroy(wall);
        Frames(4);
        Assert.True(drop.transform.position.z < 8f);
        Frames(7);
        Assert.True(!drop);
        Frames(5);
        // The ammo total is still 20 five frames after the touch, so the pickup was counted only
        // once.
        Assert.Equal(20f, Ammo(AmmoType.BULLET));
    }

    [Fact]
    public void HealthShardHealsToTheLimitOnlyOnceActive_AFullPlayerLeavesIt() {
        // Lava hurts the ship to 85.
        var lava = Child(main, "Lava");
        lava.AddComponent<SphereCollider>().isTrigger = true;
        lava.AddComponent<DamageZone>();
        Frames(40);
        Object.Destroy(lava);
        // A shard of 10 at the player's position is not taken within the first 20 frames, but is
        // taken by frame 30, healing 85 to 95.
        var shard = Layered(HealthShardPickup.Drop(10, Vector3.zero, Quaternion.identity, 0));
        Frames(20);
        Assert.True(shard);
        Frames(10);
        Assert.True(!shard);
        Assert.Equal(95f, Get<float>(player, "_health"));
        // A second shard of 10 from 95 stops at 100, not 105.
        Layered(HealthShardPickup.Drop(10, Vector3.zero, Quaternion.identity, 0));
        Frames(30);
        Assert.Equal(100f, Get<float>(player, "_health"));
        // A 30 shard dropped on a full player stays in the scene.
        var left = Layered(HealthShardPickup.Drop(30, Vector3.zero, Quaternion.identity, 0));
        Frames(30);
        Assert.True(left);
    }

    [Fact]
    public void TouchByWhatIsNoPickerUpThrows() {
        AmmoPickup.Drop(AmmoType.BULLET, 20, new Vector3(0, 0, 30), Quaternion.identity, 0);
        // The crate at z 30 has a solid body on the drop's spot; a touch by something that is not
        // the player throws during the frame step.
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(0, 0, 30);
        Sphere(Body(crate), 0.5f, false);
        Assert.Throws<MissingReferenceException>(() => Frames(30));
    }

    [Fact]
    public void EquipTakesTheLowestFreeSlotOrSwaps_HullHasOneSlot_DequipStows() {
        // a takes slot 0 and b the next free slot, 1. Then c, equipped to slot 0, swaps a out to
        // -1, and a's object is deactivated.
        var a = Add("Blaster", P, true);
        var b = Add("Blaster", P, true);
        var c = Add("TwinBlaster", P, true, 0);
        Assert.Equal(new[] { -1, 1, 0 }, new[] { a, b, c }.Select(m => m.currentSlot));
        Assert.False(a.transform.gameObject.activeSelf);
        // Equipping to slot -1 with false stows b back to -1.
        Bound<EquipModuleSignal>().Dispatch(b, -1, false);
        Assert.Equal(-1, b.currentSlot);
        var light = Add("LightHull", ModuleType.HULL, true);
        var heavy = Add("HeavyHull", ModuleType.HULL);
        // The heavy hull is asked for slot 3 but lands in slot 0, the hull's only slot, and the
        // light hull is stowed.
        Bound<EquipHullSignal>().Dispatch(heavy, 3, true);
        Assert.Equal((-1, 0, true), (light.currentSlot, heavy.currentSlot, heavy.transform.gameObject.activeSelf));
    }

    [Fact]
    public void InventoryTilesNameTheHullsAndTheItemTakenFromCrates() {
        // One USE tap takes each of the three crates, and the inventory shows their display names
        // in the order they were taken.
        foreach (var n in new[] { "LightHull", "HeavyHull", "RepairKit" }) Crate(Object.FindObjectOfType<SUBGEN2>(), Asset("Prefabs/Modules/" + n).GetComponent<Module_View>(), Vector3.up * 100f);
        for (int i = 0; i < 3; i++) Tap(INAMES.USE);
        Tap(INAMES.INVENTORY);
        Assert.Equal(new[] { "Light Hull", "Heavy Hull", "Repair Kit" }, player.GetComponentsInChildren<ModuleTile>().Select(t => Text(t)));
    }

    [Fact]
    public void CraftSpendsThePartsForTheBlueprintsModule_DummyShowsIt_UsedItemIsSpent() {
        var parts = new List<IModule_Mediator> { Add("Blaster", P), Add("Blaster", P) };
        // The blueprint asset is given its module type and name before the manager looks it up.
        Set(Set(Resources.Load<Blueprint>("Prefabs/Blueprints/TwinBlaster"), "_moduleType", P), "_moduleName", "TwinBlaster");
        var bp = Bound<IBlueprintManager>().GetBlueprint("TwinBlaster");
        var dummy = new GameObject("Dummy").AddComponent<CraftDummyParent>();
        Bound<CraftDummySignal>().Dispatch(dummy, parts, bp);
        // It is dispatched twice, yet the dummy holds a single view, so showing it again replaces
        // the first.
        Bound<CraftDummySignal>().Dispatch(dummy, parts, bp);
        Bound<CraftSignal>().Dispatch(player, parts, bp);
        Frames(1);
        Assert.Equal("TwinBlaster(Clone)", Assert.Single(dummy.GetComponentsInChildren<Module_View>()).name);
        Assert.Equal("TwinBlaster", Assert.Single(Modules(P)).moduleName.obj);
        // Each part is cast to UnityEngine.Object so that Unity's destroyed-object comparison
        // applies.
        Assert.True(parts.All(p => !(Object)p));

        var kit = (IModuleItem_Mediator)Add("RepairKit", ModuleType.ITEM, true);
        // Using the repair kit removes it from the items and destroys it after one frame.
        Bound<UseItemSignal>().Dispatch(kit);
        Frames(1);
        Assert.Empty(Modules(ModuleType.ITEM));
        Assert.True(!(Object)kit);
    }
}
