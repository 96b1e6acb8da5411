using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sigtrap.BetterUI;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and an empty data folder, as the engine's world is global.
/// Serialized fields are set by name, as a scene file would hold them.
/// </summary>
public abstract class SceneTest {
    protected SceneTest() {
        EngineLoop.Reset();
        Rewired.VirtualDevice.Clear();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Starts the program as the host does: the scene's context object with the start component and
    /// AppView beside it, set up before they wake, and the input view under it, then one frame.
    /// </summary>
    protected static GameObject StartGame(Action<AppView> setUp = null) {
        var main = new GameObject("Main");
        main.SetActive(false);
        main.AddComponent<GameContextView>();
        var view = main.AddComponent<AppView>();
        Add<Input_View>(main, "Input");
        setUp?.Invoke(view);
        main.SetActive(true);
        Frames(1);
        return main;
    }

    protected static IInjectionBinder Binder(GameObject main) {
        return main.GetComponent<GameContextView>().context.injectionBinder;
    }

    static FieldInfo Field(object target, string field) {
        for (var t = target.GetType(); t != null; t = t.BaseType) {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new System.ArgumentException(field);
    }

    protected static T Set<T>(T target, string field, object value) {
        Field(target, field).SetValue(target, value);
        return target;
    }

    protected static V Get<V>(object target, string field) {
        return (V)Field(target, field).GetValue(target);
    }

    protected static void Frames(int n) {
        EngineLoop.Run(n);
    }

    /// <summary>Player one presses the button for some frames, then lets go.</summary>
    protected static void Tap(string button, int frames = 2) {
        Rewired.VirtualDevice.SetButton(0, button, true);
        Frames(frames);
        Rewired.VirtualDevice.SetButton(0, button, false);
        Frames(2);
    }

    // Scene building for the menu tests: a child, a component on a new child, fields by name, a
    // button, a click.
    protected static GameObject Child(GameObject parent, string name, bool active = true) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    protected static UIInteractable Button(GameObject parent, string name, bool label = false) {
        var b = Add<UIInteractable>(parent, name);
        if (label) Add<LangText>(b.gameObject, "Text");
        return b;
    }

    protected static void SetAll(object target, params object[] fields) {
        for (int i = 0; i < fields.Length; i += 2) Set(target, (string)fields[i], fields[i + 1]);
    }

    protected static void Click(Component c) {
        c.GetComponent<BetterButton>().OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    // The start scene's main menu, at its own root with the event system; woken by Wake.

    protected GameObject ui;

    protected void MenuScene() {
        ui = new GameObject("UI");
        ui.SetActive(false);
        Add<EventSystem>(ui, "Events");
    }

    protected static T Prefab<T>(string path) where T : Component {
        T p = Resources.Load<T>(path);
        GameObject btn = p is UIInteractable ? p.gameObject : Add<UIInteractable>(p.gameObject, "Btn").gameObject;
        Add<LangText>(btn, "Text");
        return p;
    }

    protected static string Text(Component c) { return c.GetComponentInChildren<Text>(true).text; }

    protected void Wake() { ui.SetActive(true); Frames(1); }

    protected GuiMainMenu menu;
    protected GuiMenu settings, log;
    protected GameObject campaign, tutModal, credits, notCredits;
    protected UIInteractable cont, startCmp, tutContinue;
    protected CanvasGroup under;
    protected Transform ships, diffs;
    protected LangText shipInfo, diffHeader, diffInfo;

    /// <summary>The main menu; pages, where given, builds the settings menu's pages under it.</summary>
    protected void MainMenu(Action<GameObject> pages = null) {
        Add<CameraController>(ui, "Cams");
        settings = Add<GuiMenu>(ui, "Settings");
        if (pages != null) { Tabbed(settings); pages(settings.gameObject); }
        log = Add<GuiMenu>(ui, "Log");
        GameObject go = Child(ui, "MainMenu");
        under = Add<CanvasGroup>(go, "Under");
        var mainGroup = Add<CanvasGroup>(under.gameObject, "Main");
        cont = Button(mainGroup.gameObject, "Continue");
        startCmp = Button(mainGroup.gameObject, "NewGame");
        campaign = Child(under.gameObject, "Campaign", false);
        var select = campaign.AddComponent<PlayerSelectView>();
        ships = Child(campaign, "Ships").transform;
        diffs = Child(campaign, "Difficulties").transform;
        shipInfo = Add<LangText>(campaign, "ShipInfo");
        diffHeader = Add<LangText>(campaign, "DiffHeader");
        diffInfo = Add<LangText>(campaign, "DiffInfo");
        SetAll(select, "_shipBtnParent", ships, "_shipInfo", shipInfo, "_difficultyBtnParentRedux", diffs,
            "_difficultyHeaderRedux", diffHeader, "_difficultyInfoRedux", diffInfo);
        tutModal = Child(go, "TutModal", false);
        credits = Child(go, "Credits", false);
        notCredits = Child(go, "NotCredits");
        var news = Child(go, "News");

        menu = go.AddComponent<GuiMainMenu>();
        cont.onBtnClick.AddListener(menu.UI_Continue);
        tutContinue = Button(tutModal, "TutContinue");
        tutContinue.onBtnClick.AddListener(menu.UI_StartCmp);
        SetAll(menu, "settingsMenu", settings, "logMenu", log, "cont", cont, "startCmp", startCmp,
            "campaign", campaign, "selectPlayerHelper", select, "playerSelectBtnPrefab", Prefab<UIInteractable>("UI/Ship"),
            "playerLockedBtnPrefab", Prefab<UIInteractable>("UI/Locked"), "tutModal", tutModal, "tutContinue", tutContinue,
            "underModalGroup", under, "mainGroup", mainGroup, "credits", credits, "creditsRedux", Child(go, "Redux"),
            "notCredits", notCredits, "updateNewsPanel", news, "updateNewsMessage", Add<LangText>(news, "Message"),
            "_warnSound", "event:/ui/warn", "_clickSound", "event:/ui/click");
        Wake();
    }

    protected UIInteractable Ship(int i) { return ships.GetChild(i).GetComponent<UIInteractable>(); }

    /// <summary>A tabbed menu's tab prefab, tabs parent and (empty) confirm panel.</summary>
    protected static void Tabbed(GuiMenu m) {
        MenuTabElement tab = Prefab<MenuTabElement>("UI/Tab");
        Set(tab, "_selectedMark", Child(tab.gameObject, "Mark", false));
        SetAll(m, "_tabPrefab", tab, "_tabsParent", Child(m.gameObject, "Tabs").transform, "_confirmModal", Child(m.gameObject, "Modal", false));
    }

    /// <summary>The menu pages' row prefabs.</summary>
    protected static MenuStyle Style() {
        var style = new MenuStyle { btn = ButtonRow("UI/Btn"), btnS = ButtonRow("UI/BtnS"), btnL = ButtonRow("UI/BtnL"),
            label = Resources.Load<MenuLabelElement>("UI/Label"), slider = Resources.Load<MenuSliderElement>("UI/Slider"),
            bidirA = Resources.Load<MenuBidirectionalApplyElement>("UI/Bidir"), divider = Resources.Load<GameObject>("UI/Divider") };
        Add<LangText>(style.label.gameObject, "Text");
        SetAll(style.slider, "_slider", Add<Slider>(style.slider.gameObject, "Slider"), "_label", Add<LangText>(style.slider.gameObject, "Label"));
        GameObject b = style.bidirA.gameObject;
        SetAll(style.bidirA, "_prevBtn", Button(b, "Prev"), "_nextBtn", Button(b, "Next"), "_value", Add<LangText>(b, "Value"),
            "_applyBtn", Button(b, "Apply", true));
        return style;
    }

    static MenuButtonElement ButtonRow(string path) {
        var p = Resources.Load<MenuButtonElement>(path);
        Add<LangText>(p.gameObject, "Label");
        Button(p.gameObject, "Btn", true);
        return p;
    }

    /// <summary>The 4 vertices of an opening, around its centre.</summary>
    static readonly Vector3[] Ring = { new Vector3(2, 2, 0), new Vector3(2, -2, 0), new Vector3(-2, -2, 0), new Vector3(-2, 2, 0) };

    protected static GameObject Child(GameObject parent, string name, Vector3 at) {
        var go = Child(parent, name);
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>The room's main mesh and its map mesh, a renderer's.</summary>
    protected static void Meshes(Room room, List<Vector3> verts, int[] tris) {
        room.mainMesh = Child(room.gameObject, "mainMesh");
        room.mainMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = verts.ToArray(), triangles = tris };
        room.mapMesh = Child(room.gameObject, "mapMesh");
        room.mapMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = verts.ToArray(), triangles = tris };
        room.mapMesh.AddComponent<MeshRenderer>();
    }

    /// <summary>Triggers lie off the sight lines (Default, Environment), on Ignore Raycast.</summary>
    protected static void TriggerBox(GameObject go, float size) {
        go.layer = LayerMask.NameToLayer("Ignore Raycast");
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
    }

    /// <summary>
    /// A room prefab as its art holds it: a box of 10 with a trigger volume, meshes, a visnode, a
    /// lamp, a solid prop, a mob spawner, the parts of an event (its mob, crate, door and inactive
    /// teleporter), and an opening on each face in faces.
    /// </summary>
    protected static GameObject RoomPrefab(string name, params Vector3[] faces) {
        var prefab = Resources.Load<GameObject>("Rooms/" + name);
        if (prefab.GetComponent<Room>()) return prefab;
        var room = prefab.AddComponent<Room>();
        TriggerBox(prefab, 10f);
        var verts = new List<Vector3>();
        foreach (Vector3 f in faces) {
            var exit = new RoomExit { exit = Child(prefab, "exit", f * 5f) };
            exit.exit.transform.localRotation = Quaternion.LookRotation(f);
            foreach (var c in Ring) {
                exit.vertices.Add(verts.Count);
                verts.Add(f * 5f + exit.exit.transform.localRotation * c);
            }
            if (f == faces[0]) room.zAlignedExit = exit; else room.otherExits.Add(exit);
        }
        // The walls: each face of the box, a frame round its opening where it has one.
        var tris = new List<int>();
        foreach (Vector3 f in new[] { Vector3.forward, Vector3.back, Vector3.right, Vector3.left, Vector3.up, Vector3.down }) {
            int o = verts.Count, hole = 4 * Array.IndexOf(faces, f);
            var turn = Quaternion.LookRotation(f, f.y == 0f ? Vector3.up : Vector3.forward);
            foreach (var c in Ring) verts.Add(f * 5f + turn * (c * 2.5f));
            if (hole < 0) tris.AddRange(new[] { o, o + 1, o + 2, o, o + 2, o + 3 });
            else for (int i = 0; i < 4; i++) tris.AddRange(new[] { o + i, o + (i + 1) % 4, hole + (i + 1) % 4, o + i, hole + (i + 1) % 4, hole + i });
        }
        Meshes(room, verts, tris.ToArray());
        var vis = Child(prefab, "visnode");
        TriggerBox(vis, 10.5f);
        vis.AddComponent<Visnode>();
        Child(prefab, "lamp").AddComponent<EnableOnRoomEnter>().gameObject.AddComponent<Light>().range = 7f;
        Child(prefab, "prop", new Vector3(-3f, 3f, 3f)).AddComponent<BoxCollider>();
        foreach (var (spawner, at) in new[] { ("mob", -3f), ("eventMob", 3f) }) {
            var mob = Child(prefab, spawner, new Vector3(0f, at, 0f)).AddComponent<MobSpawner>();
            mob.chassisType = ChassisType.SHIP;
            mob.prefabName = "ArmorMob";
            mob.auto = spawner == "mob";
            if (!mob.auto) room.eventMobs.Add(mob);
        }
        var crate = room.eventCrate = Trigger(Child(prefab, "crate", new Vector3(1f, 1f, 1f)));
        crate.AddComponent<LootBoxLocked>();
        var shell = Child(crate, "shell");
        shell.AddComponent<MeshRenderer>();
        shell.AddComponent<EnemyShieldShell>();
        Child(Child(prefab, "door"), "panel").AddComponent<Door>();
        room.isEventRoom = true;
        Trigger(Child(prefab, "teleporter", new Vector3(-3f, 0f, 0f))).AddComponent<Teleporter>().gameObject.SetActive(false);
        return prefab;
    }

    /// <summary>A flange: two openings roomGap apart, the z-aligned one ahead, joined by a tube.</summary>
    protected static GameObject FlangePrefab(float gap) {
        var prefab = Resources.Load<GameObject>("Flanges/Flange");
        if (prefab.GetComponent<Room>()) return prefab;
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

    protected static GameObject Trigger(GameObject go) { go.layer = LayerMask.NameToLayer("Ignore Raycast"); go.AddComponent<SphereCollider>().isTrigger = true; return go; }

    /// <summary>A weapon module's prefab as it holds its parts: the view, a mesh child and its factors.</summary>
    protected static WeaponPrimary_View Module(string name, params FactorInfo[] factors) {
        var go = Resources.Load<GameObject>("Prefabs/Modules/" + name);
        var mesh = Child(go, "Mesh");
        mesh.AddComponent<ModuleMesh>(); mesh.AddComponent<MeshRenderer>(); mesh.AddComponent<BoxCollider>();
        Add<ModuleFactors>(go, "Factors").factorInfos.AddRange(factors);
        return go.AddComponent<WeaponPrimary_View>();
    }

    /// <summary>An item crate of the module, placed in the level.</summary>
    protected static void Crate(SUBGEN2 gen, Module_View view, Vector3 at) {
        var crate = Trigger(Child(Child(gen.gameObject, "Crate", at), "Trigger"));
        Add<PickupContainer>(crate, "Container");
        Set(crate.AddComponent<ItemPickup>(), "_view", view);
    }

    static void Fade(GameObject go, int layer) {
        var f = go.AddComponent<CameraWorldFade>();
        Set(f, "_fadeType", Enum.ToObject(Get<object>(f, "_fadeType").GetType(), layer));
    }

    /// <summary>
    /// A ship's camera rig as its prefab holds it: the world camera with its bloom and fog, the top fade and a fade-in, the
    /// flight HUD with its weapon display, the closed map (its camera mount with the map fade, cursor,
    /// teleport prompts and legend) and the inventory menu.
    /// </summary>
    protected static void Rig(GameObject ship) {
        var rig = Child(ship, "Rig");
        rig.AddComponent<CameraController>();
        var cam = Child(rig, "Cam");
        cam.AddComponent<Camera>();
        cam.AddComponent<FovHandler>();
        cam.AddComponent<DirectionalBlur>();
        cam.AddComponent<SENaturalBloomAndDirtyLens>();
        cam.AddComponent<DepthFog>();
        cam.AddComponent<WorldCam>();
        Fade(Child(rig, "Top"), 2);
        Add<FadeInAuto>(rig, "FadeIn");
        var hud = Child(rig, "Hud");
        var wep = hud.AddComponent<HUDWepDisplay>();
        SetAll(wep, "_name", Add<LangText>(hud, "Name"), "_ammo", Add<LangText>(hud, "Ammo"), "_meshMount", hud.transform);
        var map = Child(rig, "Map", false);
        Fade(Add<MapCamMount>(map, "Mount").gameObject, 1);
        SetAll(map.AddComponent<MapCam>(), "_teleportPrompts", Child(map, "Prompts", false), "_shipMatShared", new Material(Shader.Find("Ship")), "_cursor", Child(map, "Cursor").transform,
            "_hudToDeactivate", hud, "_transitionCurve", new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)));
        var legend = Add<GuiMapLegend>(map, "Legend").gameObject;
        SetAll(legend.GetComponent<GuiMapLegend>(), "_legend", Child(legend, "Keys"), "_zoomCtrls", Add<LangText>(legend, "Zoom"),
            "_moveCtrls", Add<LangText>(legend, "Move"), "_blueKey", Add<Image>(legend, "B"), "_yellowKey", Add<Image>(legend, "Y"), "_redKey", Add<Image>(legend, "R"));

        var inv = Add<GuiInventory>(rig, "Inventory").gameObject;
        var list = Add<InventoryList>(inv, "List");
        Set(list.gameObject.AddComponent<ScrollBarMgr>(), "_scrollbar", Add<Scrollbar>(inv, "Bar"));
        var tile = Prefab<ModuleTile>("UI/Tile");
        Set(tile, "_highlight", Child(tile.gameObject, "Glow", false));
        var row = Resources.Load<HUDElement>("UI/Stat");
        SetAll(row, "_label", Add<LangText>(row.gameObject, "Label"), "_val", Add<Text>(row.gameObject, "Val"), "_note", Add<Text>(row.gameObject, "Note"));
        var viewer = Add<ItemViewer>(inv, "Viewer");
        SetAll(viewer, "_name", Add<LangText>(viewer.gameObject, "Name"), "_statPrefab", row, "_statsList", Child(viewer.gameObject, "Stats"));
        var sub = Child(inv, "Sub", false).AddComponent<InventorySubtile>();
        SetAll(sub, "_equip", Button(sub.gameObject, "Equip"), "_drop", Button(sub.gameObject, "Drop"), "_dequip", Button(sub.gameObject, "Dequip"));
        SetAll(inv.GetComponent<GuiInventory>(), "_list", list, "_tilePrefab", tile, "_viewer", viewer, "_subtile", sub, "_weaponDisplay", wep);
    }

    /// <summary>
    /// From the start into Mission1: the main menu's second ship (Brute, no tutorial), or with the
    /// tutorial its first (Scout), which the modal's continue starts, loads the intro,
    /// at its own root, which Use ends; the mission's scene is made by Level.
    /// </summary>
    protected SUBGEN2 Mission(GameObject main, int seed, int clusters = 1, bool tutorial = false) {
        MenuScene();
        MainMenu();
        menu.UI_Campaign();
        if (tutorial) {
            Click(Ship(0));
            Click(tutContinue);
        } else {
            Click(Ship(1));
        }
        new GameObject("Intro").AddComponent<IntroSequence>();
        // Past the moment that input waits out after the menu closes.
        Frames(15);
        Rewired.VirtualDevice.SetButton(0, INAMES.USE, true);
        Frames(2);
        Rewired.VirtualDevice.SetButton(0, INAMES.USE, false);
        Frames(2);
        return Level(seed, clusters);
    }

    /// <summary>
    /// A mission's scene: its level, at its own root, holds the generator with a biome of two rooms,
    /// a corridor room, an exit blocker (a slab) and the exit portal (a trigger), and the player's
    /// start at the origin; the prefabs that generation and spawning load (Brute's, Scout's and the
    /// default Player's ships), made once a run. Generation starts on the next frame.
    /// </summary>
    protected static SUBGEN2 Level(int seed, int clusters = 1) {
        var node = Resources.Load<GameObject>("SUBGEN2Prefabs/Pathnode");
        if (!node.GetComponent<Pathnode>()) {
            node.AddComponent<Pathnode>();
            var col = Child(node, "col");
            col.layer = LayerMask.NameToLayer("Pathnode");
            col.AddComponent<SphereCollider>();
            foreach (string name in new[] { "Brute", "Player", "Scout" }) {
                var ship = Resources.Load<GameObject>("Prefabs/Players/" + name);
                ship.AddComponent<Player_View>();
                ship.AddComponent<Rigidbody>().useGravity = false;
                ship.AddComponent<SphereCollider>();
            }
            Resources.Load<GameObject>("Prefabs/Ships/ArmorMob").AddComponent<AIChassis_View>();
            Resources.Load<GameObject>("Blockers/Blocker").AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-3, -3, -.5f), new Vector3(3, 3, .5f) } };
            Trigger(Resources.Load<GameObject>("Portals/Exit")).AddComponent<ExitPortal>();
        }

        var level = new GameObject("Level");
        Child(level, "start").AddComponent<PlayerSpawner>().playerID = PlayerID.ONE;
        var gen = level.AddComponent<SUBGEN2>();
        gen.seed = seed;
        var b = gen.biome;
        b.rooms = new[] { RoomPrefab("RoomA", Vector3.forward, Vector3.right, Vector3.left), RoomPrefab("RoomB", Vector3.forward, Vector3.back, Vector3.right) };
        var corridor = RoomPrefab("Corridor", Vector3.forward, Vector3.back);
        corridor.GetComponent<Room>().isClusterCorridor = true;
        b.clusterCorridors = new[] { corridor };
        b.flanges = new[] { FlangePrefab(b.roomGap = 2f) };
        b.blocker = Resources.Load<GameObject>("Blockers/Blocker");
        b.exitPortal = Resources.Load<GameObject>("Portals/Exit");
        b.numClusters = clusters;
        b.clusterDistance = 30f;
        b.targetClusterSize = 7;
        return gen;
    }

    /// <summary>
    /// The mob's and the ships' (Player's, Scout's, Brute's) prefabs hold their modules as children, an engine
    /// and a primary gun firing the Shot prefab; the mob its body and mind (running tree), the ships
    /// their camera rigs; all on Props. Gives Brute's prefab.
    /// </summary>
    protected static GameObject Arm(string tree) {
        var shot = Resources.Load<GameObject>("Prefabs/Shot").AddComponent<Projectile_View>();
        SetAll(shot, "_mode", ProjectileMode.PATHRAY, "prjSpeed", ProjectileSpeed.P_FAST, "_inheritVelocity", 1f);
        GameObject ship = null;
        foreach (var path in new[] { "Prefabs/Ships/ArmorMob", "Prefabs/Players/Player", "Prefabs/Players/Scout", "Prefabs/Players/Brute" }) {
            ship = Resources.Load<GameObject>(path);
            ship.layer = LayerMask.NameToLayer("Props");
            Child(ship, "Engine").AddComponent<ShipEngine_View>();
            SetAll(Child(ship, "Gun").AddComponent<WeaponPrimary_View>(), "_projectile", shot, "_fireRate", 10f);
            if (ship.GetComponent<Player_View>()) Rig(ship);
        }
        var mob = Resources.Load<GameObject>("Prefabs/Ships/ArmorMob");
        mob.tag = "Enemies";
        mob.AddComponent<Rigidbody>().useGravity = false;
        mob.AddComponent<SphereCollider>();
        mob.AddComponent<MobAgent>().treeName = tree;
        return ship;
    }

    /// <summary>
    /// Runs frames until the level is made and populated and its loading screen goes (generation
    /// spreads its work over frames by real time), then two more.
    /// </summary>
    protected static void Generate(GameObject main) {
        bool loaded = false;
        Binder(main).GetInstance<LoadScreenSignal>().AddListener((l, show, m) => loaded |= !show);
        for (int i = 0; i < 5000 && !loaded; i++) Frames(1);
        Frames(2);
    }

}
