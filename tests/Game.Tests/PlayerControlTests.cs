/*
 * Drives the player through input taps, axis values and UI clicks in a generated Mission1. The
 * constructor places the player spawner and two module crates 30 units up, away from the rooms. It
 * gives the blank primary pickup prefab a body without gravity and a container trigger, so that
 * dropping a module leaves a crate. It then keeps the map camera, the HUD weapon display and the
 * inventory for the tests. The tests cover the map, inventory listing and equipping, the item
 * viewer's text, using crates and terminals, the input hold-off after opening or closing the
 * inventory, and the camera fade ending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Rewired.VirtualDevice;

/// <summary>
/// From the start into Mission1 with the Brute's camera rig and HUD as its prefab holds them. The
/// player starts off the rooms, at two item crates: a Blaster (+30% damage, +50% ammo cost) and a
/// Twin Blaster (five times +10% damage).
/// </summary>
public class PlayerControlTests : SceneTest {
    /// <summary>
    /// The spawner and both crates share this point, so a USE tap at the start reaches the crates.
    /// </summary>
    static readonly Vector3 At = new Vector3(0f, 30f, 0f);
    readonly GameObject main, level, map, hud;
    readonly Player_Mediator player;
    readonly GuiInventory inv;

    public PlayerControlTests() {
        main = StartGame();
        var gen = Mission(main, 3);
        level = gen.gameObject;
        Rig(Resources.Load<GameObject>("Prefabs/Players/Brute"));
        gen.GetComponentInChildren<PlayerSpawner>().transform.position = At;
        Add<EventSystem>(gen.gameObject, "Events");
        // The Blaster has a factor of 0.3 with value 13 on the default factor type, plus an
        // AMMO_COST factor of 0.5 with value 1.5. The viewer test reads these as its damage and
        // ammo-cost rows, and the HUD shows 1.5 bullets a shot.
        Crate(gen, Module("Blaster", new FactorInfo { factor = 0.3f, val = 13f }, new FactorInfo { factorType = ModuleFactor.AMMO_COST, factor = 0.5f, val = 1.5f }), At);
        // Five factors of 0.1 on the default type; the inventory test counts one viewer row for
        // each.
        Crate(gen, Module("TwinBlaster", Enumerable.Range(0, 5).Select(_ => new FactorInfo { factor = 0.1f }).ToArray()), At);
        var blank = Resources.Load<GameObject>("Pickups/Blank/BlankPickup_PRIMARY");
        blank.AddComponent<Rigidbody>().useGravity = false;
        Add<PickupContainer>(Trigger(Child(blank, "Trigger")), "Container");
        Generate(main);
        player = main.GetComponentInChildren<Player_Mediator>();
        // The search includes inactive objects because the map camera starts switched off.
        map = player.GetComponentInChildren<MapCam>(true).gameObject;
        hud = player.GetComponentInChildren<HUDWepDisplay>().gameObject;
        inv = player.GetComponentInChildren<GuiInventory>();
    }

    /// <summary>
    /// Includes inactive children; First throws if no part has that name.
    /// </summary>
    static Transform Part(Component c, string name) { return c.GetComponentsInChildren<Transform>(true).First(t => t.name == name); }
    List<IModule_Mediator> Primaries() { return player.modules[ModuleType.PRIMARY].ToList(); }
    /// <summary>
    /// Steps one frame before reading, so the tiles reflect the inventory's latest change.
    /// </summary>
    ModuleTile[] Tiles() { Frames(1); return inv.GetComponentsInChildren<ModuleTile>(); }
    /// <summary>
    /// Equipping takes two clicks: one on the tile, then one on the interactable inside the subtile
    /// it opens.
    /// </summary>
    void Equip(ModuleTile tile) { Click(tile); Click(inv.GetComponentInChildren<InventorySubtile>().GetComponentInChildren<UIInteractable>()); }

    [Fact]
    public void MapPressOpensTheMapTheStickFliesItItemTogglesTheLegendASecondPressCloses() {
        Tap(INAMES.MAP);
        // Opening the map hides the HUD.
        Assert.True(map.activeSelf && !hud.activeSelf);
        var legend = map.GetComponentInChildren<GuiMapLegend>();
        Assert.Equal(("Zoom [Fire1] [Fire2]", "Move [MoveZ]"), (Text(Part(legend, "Zoom")), Text(Part(legend, "Move"))));
        Frames(30);
        // Holding MOVE_X for 10 frames must fly the map more than one unit from its rest position.
        SetAxis(0, INAMES.MOVE_X, 1f);
        Frames(10);
        SetAxis(0, INAMES.MOVE_X, 0f);
        Assert.True(map.transform.localPosition.magnitude > 1f);
        var keys = Part(legend, "Keys").gameObject;
        // With the map open, ITEM hides the legend's key list.
        Tap(INAMES.ITEM);
        Assert.False(keys.activeSelf);
        Tap(INAMES.MAP);
        // Closing the map shows the HUD again and returns the map to the zero local position.
        Assert.True(!map.activeSelf && hud.activeSelf);
        Assert.Equal(Vector3.zero, map.transform.localPosition);
        // With the map closed, ITEM does not bring the key list back.
        Tap(INAMES.ITEM);
        Assert.False(keys.activeSelf);
    }

    [Fact]
    public void InventoryListsTheShipsModules_EquipShowsOnTheHud_DropLeavesACrate() {
        // Two USE taps take the Blaster and then the Twin Blaster, which sets the tile order.
        Tap(INAMES.USE);
        Tap(INAMES.USE);
        Tap(INAMES.INVENTORY);
        Assert.Equal(new[] { "Blaster", "Twin Blaster" }, Tiles().Select(t => Text(t)));
        // The viewer shows a row for each of the Twin Blaster's five factors.
        Click(Tiles()[1]);
        Assert.Equal(5, inv.GetComponentInChildren<ItemViewer>().GetComponentsInChildren<HUDElement>().Length);
        Equip(Tiles()[1]);
        // The Blaster stays stowed at -1 and the Twin Blaster takes slot 0, which the HUD then
        // names.
        Assert.Equal(new[] { -1, 0 }, Primaries().Select(m => m.currentSlot));
        Assert.Equal("Twin Blaster", Text(Part(hud.transform, "Name")));
        // Only the tile of the equipped module is highlighted.
        Assert.Equal(new[] { false, true }, Tiles().Select(t => t.highlighted));
        // The first tile is shown again, and Drop drops it.
        Tap(INAMES.INV_DROP);
        Assert.Equal("TwinBlaster(Clone)", Assert.Single(Primaries()).transform.name);
        // The drop leaves one ItemPickup that holds the Blaster's view.
        var crate = Assert.Single(UnityEngine.Object.FindObjectsOfType<ItemPickup>());
        Assert.Equal("Blaster(Clone)", crate.view.name);
        Assert.Single(Tiles());
        Tap(INAMES.INVENTORY);
        Assert.False(inv.isOpen);
    }

    [Fact]
    public void ViewerNamesTheStatsAndTheFactorsScaleTheModule() {
        // One tap takes only the Blaster crate, so it is the first and only tile.
        Tap(INAMES.USE);
        Tap(INAMES.INVENTORY);
        var viewer = inv.GetComponentInChildren<ItemViewer>();
        Assert.Equal("<rarity_plus_4>Hungry Blaster</rarity_plus_4>", Text(Part(viewer, "Name")));
        Assert.Equal(new[] { "<stat_plus_3>Damage</stat_plus_3>", "<stat_plus_5>Ammo cost</stat_plus_5>" },
            viewer.GetComponentsInChildren<HUDElement>().Select(r => Text(r)));
        Equip(Tiles()[0]);
        // The equipped Blaster's AMMO_COST value of 1.5 appears in the HUD's ammo text.
        Assert.Equal("1.5 bullets a shot BULLET", Text(Part(hud.transform, "Ammo")));
    }

    [Fact]
    public void UseTakesTheCrateInReachThenSwitchesOffTheTerminal_HeldUseEquipsTheCrate() {
        // The terminal stands one unit forward of the crates, and its panel trigger switches it
        // off when used.
        var terminal = Child(level, "Terminal", At + Vector3.forward);
        Trigger(Child(terminal, "Panel")).AddComponent<DeactivateOnUse>();
        // A tap takes a crate before the terminal and leaves the module stowed, keeping its first
        // factor of 0.3.
        Tap(INAMES.USE);
        var blaster = Assert.Single(Primaries());
        Assert.Equal((-1, 0.3f), (blaster.currentSlot, blaster.factorInfos[0].factor));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ItemPickup>());
        Assert.True(terminal.activeSelf);
        // Holding USE for 20 takes the remaining crate and equips it straight to slot 0.
        Tap(INAMES.USE, 20);
        Assert.Equal(new[] { -1, 0 }, Primaries().Select(m => m.currentSlot));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ItemPickup>());
        // With no crates left, USE reaches the terminal and switches it off.
        Tap(INAMES.USE);
        Assert.False(terminal.activeSelf);
    }

    [Fact]
    public void OpeningOrClosingTheInventoryHoldsBackButtonsForAMoment() {
        // The input reader bound for player one, whose events the test counts.
        var input = Binder(main).GetInstance<IInputReader>(PlayerID.ONE);
        var n = new int[2];
        input.onUIConfirm.AddListener(e => n[0]++);
        input.onUse.AddListener(e => n[1]++);
        Tap(INAMES.INVENTORY);
        // A confirm right after opening is swallowed; one tapped 15 frames later counts.
        Tap(INAMES.UI_CONFIRM);
        Assert.Equal(0, n[0]);
        Frames(15);
        Tap(INAMES.UI_CONFIRM);
        Assert.Equal(1, n[0]);
        Tap(INAMES.INVENTORY);
        Assert.False(inv.isOpen);
        // The same hold-off applies to USE after closing the inventory.
        Tap(INAMES.USE);
        Assert.Equal(0, n[1]);
        Frames(15);
        Tap(INAMES.USE);
        Assert.Equal(1, n[1]);
    }

    [Fact]
    public void FadesRunWithTheMapClosed() {
        var top = player.GetComponentInChildren<CameraWorldFade>();
        Frames(110);
        // After 110 frames with the map closed, the fade has finished, switched itself off and
        // left its material's _Fade at 0.
        Assert.False(top.enabled);
        Assert.Equal(0f, Get<Material>(top, "_m").GetFloat("_Fade"));
    }
}
