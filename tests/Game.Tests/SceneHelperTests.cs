/*
 * Tests small scene behaviours on bare GameObjects: a delayed action, trigger actions, disable and
 * destroy hooks, a kill timer, a diorama chooser and a light switch. Objects are built inactive so
 * private fields can be set before Awake, and are then activated. Counter tallies calls of a
 * component's UnityEvent. Body makes kinematic spheres that the tests move into and out of trigger
 * boxes, stepping frames so the physics trigger events fire. QuitContext binds a quitting setting
 * that ActionOnDestroy reads; QuitRoot starts that context, and DestroyProbe counts the hooks.
 */
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class SceneHelperTests : SceneTest {
    /// <summary>A GameObject made inactive, so its fields can be set before Awake, as a scene's are.</summary>
    static GameObject Inactive(string name) {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }


    /// <summary>
    /// It subscribes in its constructor, so it must be made before the event can fire.
    /// </summary>
    class Counter {
        public int n;
        public Counter(UnityEvent e) { e.AddListener(() => n++); }
    }

    /// <summary>
    /// Kinematic bodies stay exactly where they are placed, yet they still enter triggers when
    /// teleported.
    /// </summary>
    static Rigidbody Body(string name, Vector3 at) {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<SphereCollider>().radius = 0.5f;
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// A 2-unit trigger box, returned inactive so its component fields can be set first.
    /// </summary>
    static GameObject TriggerBox(string name) {
        var go = Inactive(name);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 2f, 2f);
        box.isTrigger = true;
        return go;
    }

    [Fact]
    public void ActionAfterDelayFiresOnceAfterItsDelay() {
        var go = Inactive("delay");
        var a = go.AddComponent<ActionAfterDelay>();
        Set(a, "_beginOnStart", true);
        Set(a, "_delay", 0.5f);
        var fired = new Counter(Get<UnityEvent>(a, "_action"));
        go.SetActive(true);
        // A 0.5 second delay: nothing has fired after 24 frames, and exactly one call has fired
        // after 54.
        Frames(24);
        Assert.Equal(0, fired.n);
        Frames(30);
        Assert.Equal(1, fired.n);
    }

    [Fact]
    public void ActionOnTriggerFiresForEachEntryOrOnceWhenSet() {
        var every = TriggerBox("every");
        var onceGo = TriggerBox("once");
        // The once-box is 10 units away, so each body enters only its own box.
        onceGo.transform.position = new Vector3(10f, 0f, 0f);
        var e = new Counter(Get<UnityEvent>(every.AddComponent<ActionOnTrigger>(), "_onTrigger"));
        var once = Set(onceGo.AddComponent<ActionOnTrigger>(), "_once", true);
        var o = new Counter(Get<UnityEvent>(once, "_onTrigger"));
        every.SetActive(true);
        onceGo.SetActive(true);

        var body = Body("body", new Vector3(0f, 20f, 0f));
        var other = Body("other", new Vector3(10f, 20f, 0f));
        // Each loop moves both bodies into their boxes for a frame and back out 20 units up,
        // giving two entries. The every-box fires twice; the once-box fires once and then disables
        // its collider.
        for (int i = 0; i < 2; i++) {
            body.transform.position = Vector3.zero;
            other.transform.position = new Vector3(10f, 0f, 0f);
            Frames(1);
            body.transform.position = new Vector3(0f, 20f, 0f);
            other.transform.position = new Vector3(10f, 20f, 0f);
            Frames(1);
        }
        Assert.Equal(2, e.n);
        Assert.Equal(1, o.n);
        Assert.False(onceGo.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ActionOnPlayerTriggerFiresOnlyForThePlayer() {
        var zone = TriggerBox("zone");
        var fired = new Counter(Get<UnityEvent>(zone.AddComponent<ActionOnPlayerTrigger>(), "_onTrigger"));
        zone.SetActive(true);

        // A rigidbody without a Player_Mediator does not fire the zone.
        var mob = Body("mob", Vector3.zero);
        Frames(2);
        Assert.Equal(0, fired.n);

        var ship = new GameObject("ship");
        ship.AddComponent<Player_Mediator>();
        // The hull collider has no Player_Mediator of its own, only its parent ship does; it still
        // fires the zone once, and the zone then disables its collider.
        Body("hull", new Vector3(0f, 0f, 0.5f)).transform.SetParent(ship.transform);
        Frames(2);
        Assert.Equal(1, fired.n);
        Assert.False(zone.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ActionOnDisableFiresOnDisableOrInsteadOnEnable() {
        var go = Inactive("disable");
        var d = new Counter(Get<UnityEvent>(go.AddComponent<ActionOnDisable>(), "_onDisable"));
        // With _onEnable set, the event fires on activation instead of on deactivation.
        var en = Set(go.AddComponent<ActionOnDisable>(), "_onEnable", true);
        var e = new Counter(Get<UnityEvent>(en, "_onDisable"));

        go.SetActive(true);
        Assert.Equal((0, 1), (d.n, e.n));
        go.SetActive(false);
        Assert.Equal((1, 1), (d.n, e.n));
    }

    class QuitContext : Context {
        /// <summary>
        /// Static, because QuitRoot builds the context inside Awake, where no argument can be
        /// passed in.
        /// </summary>
        public static Setting<bool> quitting;
        public QuitContext(MonoBehaviour view) : base(view) { }
        protected override void MapBindings() {
            injectionBinder.Bind<ISetting<bool>>().ToName(GApp.bQUITTING).ToValue(quitting);
        }
    }

    class QuitRoot : ContextView {
        void Awake() { new QuitContext(this).Start(); }
    }

    class DestroyProbe : ActionOnDestroy {
        public int destroyed, disabled;
        protected override void DoOnDestroy() { destroyed++; }
        protected override void DoOnDisable() { disabled++; }
    }

    [Fact]
    public void ActionOnDestroyActsOnDisableAndDestroyUnlessQuitting() {
        // A fresh setting per run; the first destroy happens while it is not set to quitting.
        QuitContext.quitting = new Setting<bool>();
        var root = new GameObject("context");
        root.AddComponent<QuitRoot>();
        var probes = new DestroyProbe[2];
        for (int i = 0; i < 2; i++) {
            var go = new GameObject("probe" + i);
            go.transform.SetParent(root.transform);
            probes[i] = go.AddComponent<DestroyProbe>();
        }
        Frames(1);
        Object.Destroy(probes[0].gameObject);
        Frames(1);
        // Destroying the probe runs both the destroy hook and the disable hook once.
        Assert.Equal((1, 1), (probes[0].destroyed, probes[0].disabled));

        // While quitting, destroying the probe runs neither hook.
        QuitContext.quitting.val = true;
        Object.Destroy(probes[1].gameObject);
        Frames(1);
        Assert.Equal((0, 0), (probes[1].destroyed, probes[1].disabled));
    }

    [Fact]
    public void DestroyOnTriggerDestroysItsTargetOrItself() {
        var target = new GameObject("target");
        var aimed = TriggerBox("aimed");
        // With toDestroy set, the trigger destroys the target and keeps itself. Without it, as on
        // self, the component's own object is destroyed.
        Set(aimed.AddComponent<DestroyOnTrigger>(), "toDestroy", target);
        aimed.SetActive(true);
        var self = TriggerBox("self");
        self.transform.position = new Vector3(10f, 0f, 0f);
        self.AddComponent<DestroyOnTrigger>();
        self.SetActive(true);

        Body("a", Vector3.zero);
        Body("b", new Vector3(10f, 0f, 0f));
        Frames(1);
        Assert.True(target == null);
        Assert.True(aimed != null);
        Assert.True(self == null);
    }

    [Fact]
    public void KillAfterTimeDestroysItsObjectAfterItsLifetime() {
        var go = Inactive("temp");
        // A 0.1 second lifetime: the object survives 4 frames and is gone after 6.
        go.AddComponent<KillAfterTime>().lifetime = 0.1f;
        go.SetActive(true);
        Frames(4);
        Assert.True(go != null);
        Frames(2);
        Assert.True(go == null);
    }

    [Fact]
    public void DioramaChooserTurnsOnTheForcedChildOrOneAtRandom() {
        // A forced index of 2 must turn on child 2; -1 turns on one child at random. Either way
        // exactly one of the four children is active.
        foreach (int force in new[] { 2, -1 }) {
            var go = Inactive("diorama");
            for (int i = 0; i < 4; i++) {
                var child = new GameObject("d" + i);
                child.SetActive(false);
                child.transform.SetParent(go.transform);
            }
            go.AddComponent<DioramaChooser>().forceIndex = force;
            go.SetActive(true);
            Frames(1);
            int active = 0;
            for (int i = 0; i < 4; i++) if (go.transform.GetChild(i).gameObject.activeSelf) active++;
            Assert.Equal(1, active);
            if (force >= 0) Assert.True(go.transform.GetChild(force).gameObject.activeSelf);
        }
    }

    [Fact]
    public void ChangeLightSwitchesBetweenItsSetAndItsFirstLight() {
        var go = Inactive("lamp");
        // The intensity of 2 is set before activation, and Change(false) returns to it.
        go.AddComponent<Light>().intensity = 2f;
        var change = go.AddComponent<ChangeLight>();
        Set(change, "_colour", Color.red);
        Set(change, "_intensity", 5f);
        go.SetActive(true);
        var light = go.GetComponent<Light>();

        change.Change(true);
        // Change(true) applies the set red colour and intensity 5.
        Assert.Equal((Color.red, 5f), (light.color, light.intensity));
        change.Change(false);
        Assert.Equal(2f, light.intensity);
    }
}
