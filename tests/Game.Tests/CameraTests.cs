/*
 * Drives the camera, fade and image-effect components through frames and signals and checks what
 * they leave on cameras, materials and the recorded blits. Rigs are built inactive under the
 * context object and activated whole, as a scene would load them, and private fields are wired by
 * reflection through Set before activation. Settings and signals are sent through the context's
 * binder, so the tests also check that each component subscribes. Graphics.blits and
 * RuntimeManager.oneShots record each frame's blits and sounds, so the ordering, source and
 * destination of image-effect passes can be asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CameraTests : SceneTest {
    /// <summary>
    /// Applying the active flag before parenting keeps an inactive child from activating under an
    /// active parent.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true) {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component { return Child(name, parent).AddComponent<T>(); }

    /// <summary>
    /// Keys at 0 and 1 with slopes of 1 make a straight line, so curve time equals output.
    /// </summary>
    static AnimationCurve Linear() { return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)); }

    /// <summary>A camera rig under the context object, built inactive as a scene holds it.</summary>
    static GameObject Rig(GameObject main) { return Child("Rig", main.transform, false).AddComponent<CameraController>().gameObject; }

    static readonly InputEvent Press = new InputEvent { state = InputState.STARTED };

    /// <summary>
    /// Finds the first recorded blit whose material has the given name; fails if none matched.
    /// </summary>
    static Material Mat(string shader) { return Graphics.blits.Select(b => b.mat).First(m => m != null && m.name == shader); }

    [Fact]
    public void FadesRunTheirStagesOnTheWorldGuiAndTopCameras() {
        var main = StartGame();
        var rig = Rig(main);
        var world = Add<Camera>("World", rig.transform).gameObject.AddComponent<CameraWorldFade>();
        var gui = Add<CameraGuiFade>("Gui", rig.transform);
        var black = Add<MeshRenderer>("Black", gui.transform);
        var colour = Add<MeshRenderer>("Colour", gui.transform);
        // Set returns its target, so the calls chain to assign both renderers.
        Set(Set(gui, "_fader", black), "_colour", colour);
        var top = Add<CameraWorldFade>("Top", rig.transform);
        // The fade type is a private nested enum, so it is parsed by name through reflection
        // before the rig activates.
        Set(top, "_fadeType", Enum.Parse(typeof(CameraWorldFade).GetNestedType("FadeLayer", System.Reflection.BindingFlags.NonPublic), "TOP"));
        Add<FadeInAuto>("Fader", main.transform);
        rig.SetActive(true);
        // Taken before any fade runs, so the later checks follow the world camera's own material.
        var wm = Get<Material>(world, "_m");
        // FadeInAuto fades only the top layer in from black, over two seconds.
        Frames(52);
        // Fifty-two frames is about half the two-second fade, so _Fade sits near 0.5 on the top
        // layer alone.
        Assert.InRange(Get<Material>(top, "_m").GetFloat("_Fade"), 0.45f, 0.55f);
        Assert.Equal(0f, wm.GetFloat("_Fade"));
        Frames(52);
        Assert.False(top.enabled);

        bool done = false;
        // Two one-second stages: clear to black, then red to clear, with the callback set when
        // both end.
        Binder(main).GetInstance<FadeSignal>().Dispatch(new[] {
            new FadeStage(Color.clear, Color.black, 1f, true, false, true, false),
            new FadeStage(Color.red, Color.clear, 1f, true, false, true, false) }, () => done = true, false);
        // About half of the first stage, so the world and gui blacks are half in.
        Frames(26);
        Assert.InRange(wm.GetFloat("_Fade"), 0.45f, 0.55f);
        Assert.InRange(black.material.GetFloat("_Fade"), 0.45f, 0.55f);
        // Only the world fade blits while it runs.
        Assert.Same(wm, Graphics.blits.Single().mat);
        Frames(52);
        Assert.Equal(0f, wm.GetFloat("_Fade"));
        // Halfway through the second stage the red is about half its strength on both the world
        // and the gui colour.
        Assert.InRange(wm.GetColor("_Color").r, 0.4f, 0.6f);
        Assert.InRange(colour.material.GetColor("_Color").a, 0.4f, 0.6f);
        Frames(30);
        Assert.True(done && !world.enabled);
        // A finished fade disables itself and leaves no blit.
        Assert.Empty(Graphics.blits);
    }

    [Fact]
    public void CanvasFaderFollowsItsCurveAndDeactivatesWhenOut() {
        var go = new GameObject("Panel");
        go.SetActive(false);
        var fader = go.AddComponent<CanvasFader>();
        // Ease in and out: a quarter of the way gives 0.15625, not 0.25.
        Set(Set(Set(fader, "_fade", new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f))), "_timeIn", 0.4f), "_timeOut", 0.5f);
        fader.FadeIn();
        // Five frames is a quarter of the 0.4-second fade in.
        Frames(5);
        Assert.InRange(go.GetComponent<CanvasGroup>().alpha, 0.15f, 0.165f);
        Frames(40);
        fader.FadeOut();
        // Thirty frames outlast the 0.5-second fade out, after which the fader turns its object
        // off.
        Frames(30);
        Assert.Equal(0f, go.GetComponent<CanvasGroup>().alpha);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void WorldAndMapCamsFollowTheirSettings() {
        var main = StartGame();
        var b = Binder(main);
        var rig = Rig(main);
        var go = Child("World", rig.transform);
        var cam = go.AddComponent<Camera>();
        var fov = go.AddComponent<FovHandler>();
        var bloom = go.AddComponent<SENaturalBloomAndDirtyLens>();
        var tone = go.AddComponent<Tonemapping>();
        var smaa = go.AddComponent<Smaa.SMAA>();
        go.AddComponent<WorldCam>();
        // A camera made after the settings takes them.
        var setting = b.GetInstance<ISettingWriter<float>>(SPerf.fFOV);
        setting.val = 90f;
        b.GetInstance<ISettingWriter<float>>(SPerf.fDRAW_DISTANCE).val = 150f;
        rig.SetActive(true);
        Frames(1);
        Assert.Equal((90f, 150f), (cam.fieldOfView, cam.farClipPlane));
        // A factor of 1.5 over one second takes 90 to 135.
        fov.ChangeFOV(1.5f, 1f, EaseType.EaseOutCubic);
        Frames(25);
        // Eased out: past the linear 112.5.
        Assert.InRange(cam.fieldOfView, 125f, 132f);
        Frames(30);
        Assert.Equal(135f, cam.fieldOfView, 3);
        // Looking across the rig, the boost doesn't apply.
        go.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        setting.val = 80f;
        Assert.Equal(80f, cam.fieldOfView, 3);
        // A removed handler no longer sets the camera.
        UnityEngine.Object.Destroy(fov);
        Frames(1);
        setting.val = 70f;
        Assert.Equal(80f, cam.fieldOfView, 3);

        b.GetInstance<ISettingWriter<float>>(SPerf.fDRAW_DISTANCE).val = 100f;
        Assert.Equal(100f, cam.farClipPlane);
        Assert.Equal(Mathf.Log(1e22f) / 10000f, RenderSettings.fogDensity, 6);
        b.GetInstance<ISettingWriter<bool>>(SPerf.bBLOOM).val = false;
        Assert.False(bloom.enabled);
        // The anti-aliasing level set here is what switching vertex-lit back off is expected to
        // restore.
        QualitySettings.antiAliasing = 4;
        var vertexLit = b.GetInstance<ISettingWriter<bool>>(SPerf.bVERTEX_LIT);
        vertexLit.val = true;
        // Vertex lit switches the rendering path, disables tonemapping and SMAA and drops
        // anti-aliasing to 1; turning it off restores all three.
        Assert.Equal(RenderingPath.VertexLit, cam.renderingPath);
        Assert.False(tone.enabled || smaa.enabled);
        Assert.Equal(1, QualitySettings.antiAliasing);
        vertexLit.val = false;
        Assert.True(tone.enabled && smaa.enabled);
        Assert.Equal(4, QualitySettings.antiAliasing);

        // The map camera keeps the mono anti-aliasing of each pair; unpaired effects throw.
        var map = Child("Map", rig.transform, false);
        var post = map.AddComponent<PostProcessingBehaviour>();
        var mono = map.AddComponent<Antialiasing>();
        mono.enabled = false;
        map.AddComponent<MapAntialiasingSwitcher>();
        map.SetActive(true);
        Frames(1);
        Assert.True(mono.enabled && !post.enabled);
        // This switcher's object has an Antialiasing but no PostProcessingBehaviour, and its start
        // on the next frame throws.
        Add<Antialiasing>("Bad", main.transform).gameObject.AddComponent<MapAntialiasingSwitcher>();
        Assert.Throws<MissingComponentException>(() => Frames(1));
    }

    [Fact]
    public void MapCamFliesFromTheInputSignalsAndReturns() {
        var main = StartGame();
        var go = Child("Map", Child("Ship", main.transform).transform, false);
        var mount = Add<MapCamMount>("Mount", go.transform).transform;
        var hud = Child("Hud", main.transform);
        var shipMat = new Material(Shader.Find("Ship"));
        shipMat.SetColor("_Color", Color.red);
        var map = go.AddComponent<MapCam>();
        Set(Set(Set(map, "_shipMatShared", shipMat), "_cursor", Child("Cursor", go.transform).transform), "_hudToDeactivate", hud);
        // A linear curve makes the transition time map straight to travel.
        Set(map, "_transitionCurve", Linear());
        var input = Binder(main).GetInstance<IInputReader>(PlayerID.ONE);
        map.SetupInput(input);
        map.SetupPlayer(PlayerID.ONE);
        go.SetActive(true);
        bool ready = false;
        // The callback fires once the zoom-in transition ends, which the test checks after 27
        // frames.
        map.SetZoomCallback(m => ready = true);
        map.ToggleMap(true);
        Frames(27);
        Assert.True(ready && !hud.activeSelf);
        // When the map is open the mount sits 20 behind its parent along z.
        Assert.Equal(-20f, mount.localPosition.z, 3);

        // Each frame of forward thrust moves the map object along the mount's facing.
        for (int i = 0; i < 10; i++) {
            input.onThrust.Dispatch(new InputThrust { z = 1f });
            Frames(1);
        }
        Assert.True(Vector3.Dot(go.transform.position, mount.forward) > 1f);
        Vector3 fwd = mount.forward;
        input.onRotate.Dispatch(new InputRotate { yaw = 1f });
        // Fire1 zooms in, so the mount comes closer than its starting -20.
        input.onFire1.Dispatch(Press);
        Frames(10);
        Assert.True(Vector3.Angle(fwd, mount.forward) > 5f);
        Assert.True(mount.localPosition.z > -19f);

        // Use returns the map object to its parent's origin at once.
        input.onUse.Dispatch(Press);
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        map.ToggleMap(false);
        Assert.Equal(Vector3.zero, mount.localPosition);
        Assert.True(hud.activeSelf);
        // Closing the map leaves the shared ship material fully transparent.
        Assert.Equal(0f, shipMat.GetColor("_Color").a);

        // Once the map is gone, a headset's delayed reset leaves its object alone.
        UnityEngine.Object.Destroy(map);
        Frames(1);
        go.SetActive(false);
        // The delayed reset from the VR manager must not reactivate the object once MapCam is
        // gone.
        Binder(main).GetInstance<IVRManager>().preReset.Dispatch(true);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void MapLegendShowsKeysAndControlHints() {
        var main = StartGame();
        var go = Child("Legend", main.transform, false);
        var legend = go.AddComponent<GuiMapLegend>();
        var zoom = Add<LangText>("Zoom", go.transform);
        var keys = new[] { "Blue", "Yellow", "Red" }.Select(n => Add<Image>(n, go.transform)).ToArray();
        Set(Set(legend, "_zoomCtrls", zoom), "_moveCtrls", Add<LangText>("Move", go.transform));
        Set(Set(Set(legend, "_blueKey", keys[0]), "_yellowKey", keys[1]), "_redKey", keys[2]);
        go.SetActive(true);
        var player = Add<Player_View>("Player", main.transform).GetComponent<Player_Mediator>();
        player.playerID = PlayerID.ONE;
        legend.SetupPlayer(player);
        // The zoom hint is the localised text with the player's bound controls appended.
        Assert.Equal("Zoom [Fire1] [Fire2]", zoom.GetComponent<Text>().text);
        Assert.DoesNotContain(keys, k => k.enabled);

        var key = Add<DoorKey>("Key", main.transform);
        key.colour = DoorKeyColour.YELLOW;
        // A yellow key pickup lights only the yellow image.
        player.onPickupKey.Dispatch(key, key.transform);
        Assert.True(keys[1].enabled && !keys[0].enabled && !keys[2].enabled);
    }

    [Fact]
    public void ImageEffectsBlitWithTheirMaterialValuesAndSignalsReachThem() {
        var b = Binder(StartGame());
        var go = new GameObject("Cam");
        var cam = go.AddComponent<Camera>();
        go.AddComponent<ScreenJam>();
        go.AddComponent<MapEdgeDetect>();
        var pixel = go.AddComponent<PixelImageEffect>();
        // The pixel effect's texture is taken before the first frame to check that the frame frees
        // it.
        var built = Get<RenderTexture>(pixel, "scaled");
        go.AddComponent<DepthFog>().color = Color.red;
        go.AddComponent<BlackFirstFrame>();
        b.GetInstance<FadeShakeSignal>().Dispatch();
        Frames(1);
        // Opaque effects come first; the pixel effect copies, shrinks and enlarges.
        Assert.Equal(Color.red, Graphics.blits[0].mat.GetColor("_Color"));
        // The screen jam's blend after the shake signal is expected at 0.49.
        Assert.Equal(0.49f, Mat("Hidden/ScreenJam").GetFloat("_Blend"), 4);
        Assert.Equal(0.2f, Mat("Custom/MapEdgeDetect").GetFloat("_EdgeStrength"));
        Assert.Equal(0.5f, Mat("Custom/MapEdgeDetect").GetFloat("_Thickness"));
        // The fifth blit is the pixel effect's shrink, 320 high scaled by aspect, with point
        // filtering for hard pixels.
        var shrink = Graphics.blits[4].dest;
        Assert.Equal((int)(320 * cam.aspect), shrink.width);
        Assert.Equal(FilterMode.Point, shrink.filterMode);
        // The first frame rebuilds the pixel effect's textures and frees those it replaces.
        Assert.True(built == null);
        // The black-first-frame effect blits last on its frame, then removes itself the next
        // frame.
        Assert.Equal("Hidden/Black", Graphics.blits.Last().mat.name);
        Frames(1);
        Assert.Null(go.GetComponent<BlackFirstFrame>());
        // The toggle disables the pixel effect within 50 frames, and by then the screen jam's
        // blend has decayed to 0.
        b.GetInstance<TogglePixelSignal>().Dispatch();
        Frames(50);
        Assert.False(pixel.enabled);
        Assert.Equal("Custom/MapEdgeDetect", Graphics.blits.Last().mat.name);
        Assert.Equal(0f, Mat("Hidden/ScreenJam").GetFloat("_Blend"));
    }

    [Fact]
    public void DirectionalBlurStreaksOnlyWhileTurningWithTheShip() {
        var go = new GameObject("Cam", typeof(Camera));
        var blur = Set(go.AddComponent<DirectionalBlur>(), "_blur", true);
        Frames(3);
        // Without turning there is one blit with no material, a plain copy.
        Assert.Null(Graphics.blits.Single().mat);
        for (int i = 0; i < 10; i++) {
            // Turning 2 degrees a frame, with the ship's forward following, gives the motion that
            // makes the blur streak.
            go.transform.rotation = Quaternion.Euler(0f, 2f * i, 0f);
            blur.shipFwd = go.transform.forward;
            Frames(1);
        }
        Assert.Equal(new[] { "Hidden/DirectionalBlur", "Hidden/ScreenJam" }, Graphics.blits.Select(b => b.mat.name));
        Assert.Equal(0.0025f, Mat("Hidden/DirectionalBlur").GetFloat("_UVIncrement"), 5);
        Assert.Equal(1f, Mat("Hidden/ScreenJam").GetFloat("_Blend"));
        // The tunnel overlays the blurred image.
        Assert.Same(Graphics.blits[0].dest, Graphics.blits[1].source);

        // With blur and tunnel both off, the image passes to the screen.
        UnityEngine.Object.Destroy(go);
        Set(Set(new GameObject("Plain", typeof(Camera)).AddComponent<DirectionalBlur>(), "_blur", false), "_tunnel", false);
        Frames(2);
        // One blit with no destination and no material copies the image straight to the screen.
        Assert.Equal((null, null), (Graphics.blits.Single().dest, Graphics.blits.Single().mat));
    }

    [Fact]
    public void WorldGuiBlurCompositesWithTheMaskCamerasImage() {
        var main = StartGame();
        var fx = Add<Camera>("WorldGui", main.transform).gameObject.AddComponent<WorldGuiBlurImageEffect>();
        Frames(1);
        // The blur effect builds its own mask camera, drawn last at depth 999, rendering into the
        // mask it composites with.
        var mask = UnityEngine.Object.FindObjectOfType<GuiBlurMaskCamera>().GetComponent<Camera>();
        Assert.Equal(999f, mask.depth);
        Assert.Same(mask.targetTexture, Get<RenderTexture>(fx, "_blurMask"));
        // The second blit downsamples to a sixteenth of the screen height with bilinear filtering;
        // the third composites through the mask.
        Assert.Equal(Screen.height / 16, Graphics.blits[1].dest.height);
        Assert.Equal(FilterMode.Bilinear, Graphics.blits[1].dest.filterMode);
        Assert.Equal("Custom/MaskedComposite", Graphics.blits[2].mat.name);

        // A new screen size gets a new mask, and the old one is freed.
        var old = mask.targetTexture;
        Assert.Same(old, mask.GetComponent<GuiBlurMaskCamera>().rt);
        ((PerfMgr)Binder(main).GetInstance<IPerfMgr>()).resolution = Screen.resolutions[0];
        Frames(1);
        // Unity's equality shows the old texture destroyed.
        Assert.True(old == null);
        Assert.Same(mask.targetTexture, Get<RenderTexture>(fx, "_blurMask"));
    }

    [Fact]
    public void VrSwitchSetsBloomAndDepthOfField() {
        var main = StartGame();
        var go = Child("Cam", main.transform, false);
        var dof = go.AddComponent<DepthOfField>();
        var bloom = go.AddComponent<SENaturalBloomAndDirtyLens>();
        bloom.lensDirtIntensity = 0.6f;
        go.AddComponent<DofSettingsOnVR>();
        go.AddComponent<BloomSettingsOnVR>();
        go.SetActive(true);
        var vr = Binder(main).GetInstance<IVRManager>();
        // Activating VR turns depth of field off, sets bloom to 0.25 and clears lens dirt;
        // deactivating restores the configured 0.6.
        vr.onVrActivate.Dispatch(true);
        Assert.False(dof.enabled);
        Assert.Equal(0.25f, bloom.bloomIntensity);
        Assert.Equal(0f, bloom.lensDirtIntensity);
        vr.onVrActivate.Dispatch(false);
        Assert.True(dof.enabled);
        Assert.Equal(0.6f, bloom.lensDirtIntensity);
    }

    [Fact]
    public void FlasherFlashesItsRenderersWithItsSoundAndStops() {
        var go = new GameObject("Beacon");
        go.transform.position = new Vector3(3f, 0f, 0f);
        var meshes = new[] { Add<MeshRenderer>("A", go.transform), Add<MeshRenderer>("B", go.transform) };
        var flasher = Set(Set(go.AddComponent<Flasher>(), "_flashCurve", Linear()), "_soundOnFlash", "event:/flash");
        // Four flashes in a second, then held for 0.1 s and released over 0.2 s.
        flasher.Flash(1f, 4f, true, false, -1f, 0.1f, 0.2f);
        // The flash sound plays once at the beacon's position when Flash is called.
        Assert.Equal(("event:/flash", go.transform.position), FMODUnity.RuntimeManager.oneShots.Last());
        int flips = 0;
        bool on = meshes[0].enabled;
        for (int i = 0; i < 50; i++) {
            Frames(1);
            if (meshes[0].enabled != on) { flips++; on = !on; }
        }
        // Off at the start, then on and off for each flash, the last one staying on.
        Assert.Equal(7, flips);
        // The hold of 0.1 keeps the renderers on before the 0.2 release turns them off.
        Frames(3);
        Assert.True(meshes[0].enabled);
        Frames(20);
        Assert.False(meshes[0].enabled || meshes[1].enabled);

        // A flash that replaces one still waiting out its delay runs alone, off for its first half.
        flasher.Flash(1f, 1f, false, false, 0.2f);
        flasher.Flash(2f, 1f, false);
        Frames(40);
        // Forty frames lie in the second flash's first, dark half, so the renderers are still off.
        Assert.False(meshes[0].enabled);
    }
}
