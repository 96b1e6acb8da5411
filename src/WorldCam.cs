/*
 * Applies render settings to this object's cameras. Draw distance sets far clip, fog density and
 * culling range, while bloom and vertex-lit toggle effects and shaders; each injected setting
 * applies at once and again on change. When SUBGEN2.GET is set, Start also builds a CullingGroup
 * over the lights enabled at first read and the non-corridor rooms, switching each as its sphere
 * enters or leaves view. It also tints fog by the first room's biome. OnDestroy drops the
 * listeners and disposes the group.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using CielaSpike;
using System.Collections.Generic;

public class WorldCam : WorldCamBase
{
  /// <summary>
  /// Filled on first read with the lights enabled at that moment; later changes, including those
  /// made by culling, never refresh it.
  /// </summary>
  private Light[] _lights;
  /// <summary>
  /// Anti-aliasing level to restore when vertex-lit turns off.
  /// </summary>
  private int _guiAA = 1;
  private bool autoCulling;
  private CullingGroup _culling;
  private CullHandler[] _cullers;
  private BoundingSphere[] _boundSpheres;
  private ISetting<float> _drawDistance;
  private ISetting<bool> _bloom;
  private ISetting<bool> _vertexLit;
  [SerializeField]
  private bool _ignoreDrawDistance;
  private DirectionalBlur _blur;
  private DepthFog _fog;

  private Light[] lights {
    get {
      if (_lights == null) {
        List<Light> temp = new List<Light>();
        var allLights = FindObjectsOfType<Light>();
        foreach (Light light in allLights) {
          if (light.enabled) {
            temp.Add(light);
          }
        }

        _lights = temp.ToArray();
      }
      return _lights;
    }
  }

  [Inject(SPerf.fDRAW_DISTANCE)]
  public ISetting<float> drawDistance
  {
    set
    {
      // Applied immediately. If that happens before Start builds the culling group, autoCulling is
      // still false, so only the clip plane and fog change, and Start reads the current value
      // itself.
      _drawDistance = value;
      value.onChange.AddListener(OnChangeDrawDistance);
      OnChangeDrawDistance(value.val);
    }
  }

  protected override void Start() {
    base.Start();

    // HACK: menus etc
    if (SUBGEN2.GET == null) {
      return;
    }

    autoCulling = true;

    List<Room> rooms = new List<Room>();

    foreach (var r in SUBGEN2.GET.rooms) {
      if (r.isRoom && !r.isClusterCorridor) {
        rooms.Add(r);
      }
    }

    // Lights take the first indices and rooms follow, matching the bounding-sphere order so an
    // event index maps straight back: 3 lights and 5 rooms put the rooms at 3 to 7.
    _cullers = new CullHandler[lights.Length + rooms.Count];
    for (int i = 0; i < lights.Length; ++i) {
      _cullers[i] = new CullHandler(lights[i], lights[i].range, lights[i].transform.position);
    }
    for (int i = 0; i < rooms.Count; ++i) {
      // A null room leaves its slot null, and the loop below then reads a null handler.
      if (rooms[i] == null) continue;

      _cullers[i + lights.Length] = new CullHandler(rooms[i], rooms[i].radius, rooms[i].center);
    }

    _culling = new CullingGroup();
    _boundSpheres = new BoundingSphere[_cullers.Length];
    for (int i = 0; i < _cullers.Length; ++i) {
      _boundSpheres[i] = _cullers[i].sphere;
    }
    _culling.SetBoundingSpheres(_boundSpheres);
    _culling.onStateChanged = OnCullChange;
    // One distance splits the spheres into those within and those beyond the draw distance;
    // OnChangeDrawDistance keeps it current.
    _culling.SetBoundingDistances(new float[] { _drawDistance.val });
    _culling.SetBoundingSphereCount(_cullers.Length);
    // Only the first camera drives visibility and distance for the group.
    _culling.targetCamera = cams[0];
    _culling.SetDistanceReferencePoint(cams[0].transform);

    // The level's fog takes the colour AppView gives its rooms' biome.
    Color fog;
    if (biomeColors.val != null && biomeColors.val.TryGetValue(rooms[0].biome, out fog)) {
      SetFog(fog);
    }
  }

  /// <summary>
  /// Unity reports the sphere's index, which is also its handler's index.
  /// </summary>
  private void OnCullChange(CullingGroupEvent evt) {
    _cullers[evt.index].OnStateChange(evt);
  }

  /// <summary>
  /// Pairs a bounding sphere with the room or light it controls; each constructor fills one of the
  /// two, and state changes pass isVisible to whichever is set.
  /// </summary>
  private class CullHandler {
    public enum CullHandlerType {
      NONE,
      LIGHT,
      ROOM,
      GAMEOBJECT,
    }

    private BoundingSphere _sphere;
    private Room _r;
    private Light _l;

    public BoundingSphere sphere {
      get {
        return _sphere;
      }
    }

    public CullHandlerType type { get; private set; }

    public CullHandler(Room r, float radius, Vector3 pos) {
      _r = r;
      _sphere = new BoundingSphere(pos, radius);
      this.type = CullHandlerType.ROOM;
    }

    public CullHandler(Light l, float radius, Vector3 pos) {
      _l = l;
      _sphere = new BoundingSphere(pos, radius);
      this.type = CullHandlerType.LIGHT;
    }

    public void OnStateChange(CullingGroupEvent evt) {
      if (_r != null) {
        _r.SetVisibility(evt.isVisible);
      }

      if (_l != null) {
        _l.enabled = evt.isVisible;
      }
    }
  }

  [Inject(SPerf.bBLOOM)]
  public ISetting<bool> bloom
  {
    set
    {
      _bloom = value;
      value.onChange.AddListener(OnSwitchBloom);
      OnSwitchBloom(value.val);
    }
  }

  [Inject(SPerf.bVERTEX_LIT)]
  public ISetting<bool> vertexLit
  {
    set
    {
      _vertexLit = value;
      value.onChange.AddListener(OnSwitchVertexLit);
      // Switched only when on at injection, so the default rendering path is left alone if the
      // setting starts off.
      if (value.val) OnSwitchVertexLit(true);
    }
  }

  [Inject(SPerf.eANTIALIASING)]
  public ISetting<AntialiasingMode> antialiasing
  {
    get;
    set;
  }

  [Inject]
  public ISetting<Dictionary<Biome, Color>> biomeColors { get; set; }

  private DirectionalBlur blur
  {
    get
    {
      if (_blur == null)
      {
        _blur = GetComponent<DirectionalBlur>();
      }
      return _blur;
    }
  }

  private void OnChangeDrawDistance(float dd)
  {
    if (!_ignoreDrawDistance)
    {
      foreach (Camera c in cams)
      {
        c.farClipPlane = dd;
      }
    }

    if (autoCulling) {
      _culling.SetBoundingDistances(new float[] { dd }); 
    }

    // Fog is forced on in exponential-squared mode whenever the draw distance is applied.
    RenderSettings.fog = true;
    RenderSettings.fogMode = FogMode.ExponentialSquared;
    // Density falls with the square of distance: at 1000 it is ln(1e22) / 1e6, about 5.07e-5, and
    // doubling the distance quarters it.
    RenderSettings.fogDensity = Mathf.Log(1e22f) / (dd * dd);
  }

	private void OnSwitchBloom(bool on)
	{
		foreach (Camera c in cams)
		{
			c.GetComponent<SENaturalBloomAndDirtyLens>().enabled = on;
		}
	}

  private void OnSwitchVertexLit(bool on)
  {
    // The anti-aliasing level is stored when vertex-lit turns on, so turning it on twice stores 1
    // and loses the earlier level.
    if (on) _guiAA = QualitySettings.antiAliasing;
    // Turning it on disables tonemapping, SMAA and the standard antialiasing effect where present,
    // swaps in the replacement shader by RenderType tag and forces anti-aliasing to 1; turning it
    // off reverses each step.
    foreach (Camera c in cams)
    {
      if (on)
      {
        c.renderingPath = RenderingPath.VertexLit;
      }
      else
      {
        c.renderingPath = RenderingPath.UsePlayerSettings;
      }

      var toneMap = c.GetComponent<UnityStandardAssets.ImageEffects.Tonemapping>();
      if (toneMap)
      {
        toneMap.enabled = !on;
      }
      var smaa = c.GetComponent<Smaa.SMAA>();
      if (smaa)
      {
        smaa.enabled = !on;
      }
      var antiAlias = c.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>();
      if (antiAlias)
      {
        antiAlias.enabled = !on;
      }

      if (on)
      {
        c.SetReplacementShader(Shader.Find("Custom/ReplaceVertexLit"), "RenderType");
        QualitySettings.antiAliasing = 1;
      }
      else
      {
        c.ResetReplacementShader();
        QualitySettings.antiAliasing = _guiAA;
      }
    }
  }

  protected override void Awake()
  {
    base.Awake();
    _fog = GetComponent<DepthFog>();
  }

  /// <summary>
  /// Both the DepthFog colour and Unity's fog colour change only when this object has a DepthFog.
  /// </summary>
  public void SetFog(Color c)
  {
    if(_fog != null)
    {
      _fog.color = c;
      RenderSettings.fogColor = c;
    }
  }

  public void SetMotionBlurShipFwd(Vector3 fwd) {
    blur.shipFwd = fwd;
  }

  public void Activate(bool on) {
    foreach (Camera c in cams) {
      c.gameObject.SetActive(on);
    }
  }

  /// <summary>
  /// The listeners are removed so the settings stop calling into this camera, and the CullingGroup
  /// is disposed to release it.
  /// </summary>
  protected override void OnDestroy() {
    if (_drawDistance != null)
    {
      _drawDistance.onChange.RemoveListener(OnChangeDrawDistance);
    }
    if (_bloom != null)
    {
      _bloom.onChange.RemoveListener(OnSwitchBloom);
    }
    if (_vertexLit != null)
    {
      _vertexLit.onChange.RemoveListener(OnSwitchVertexLit);
    }

    if (_culling != null) {
      _culling.Dispose();
    }
  }
}
