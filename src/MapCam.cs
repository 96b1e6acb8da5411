/*
 * Drives a free-flying map camera that scales itself up by _mapScale, eases into an angled view,
 * and lets the player pan, rotate and zoom until the map is toggled off. ToggleMap hooks the input
 * reader's events, which write target torque, thrust and a button axis. FixedUpdate first runs the
 * transition, then damps those inputs into velocities. It applies them to two SmoothUpdate
 * targets: one on this object for position and rotation, one on the camera mount for zoom
 * distance. SetupInput must run before ToggleMap, and SetupPlayer picks whose zoom setting free
 * flight reads. MoveTo and EnableTeleportInput drive a teleport: an eased glide, then confirm or
 * cancel callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

public class MapCam : View
{
  /// <summary>
  /// Factor this object's scale is multiplied by while the map is open; local zoom offsets are
  /// divided by it so the serialized distances stay in world units.
  /// </summary>
  [SerializeField]
  private float _mapScale = 5f;

  [Header("Transition")]
  [SerializeField]
  private float _transitionInTime = 0.5f;

  [Header("Motion")]
  [SerializeField]
  private float _speed = 250f;
  [SerializeField]
  private float _rotRate = 0.5f;
  [SerializeField]
  private float _moveSmoothTime = 0.2f;
  [SerializeField]
  private float _rotSmoothTime = 0.2f;
  [SerializeField]
  private float _zoomSmoothTime = 0.2f;

  [Header("Zoom")]
  [SerializeField]
  private float _zoomRate = 20f;
  [SerializeField]
  private float _initZoomDistance = 100f;
  [SerializeField]
  private float _minZoomDistance = 10f;
  /// <summary>
  /// Distance at and beyond which zoom steps and panning run at full rate; between _minZoomDistance
  /// and this, both scale down (see FixedUpdate).
  /// </summary>
  [SerializeField]
  private float _threshZoomDistance = 100f;
  [SerializeField]
  private float _maxZoomDistance = 500f;
  
  [Header("Teleport")]
  [SerializeField]
  private float _teleportSpeed = 100f;
  [SerializeField]
  private EaseType _teleportEaseType = EaseType.EaseInOutCubic;

  [Space]

  [SerializeField]
  private Material _shipMatShared;
  [SerializeField]
  private Transform _cursor;
  [SerializeField]
  private GameObject _hudToDeactivate;
  [SerializeField, Tooltip("Used for zoom, rotation and ship alpha")]
  private AnimationCurve _transitionCurve;
  [SerializeField]
  private GameObject _teleportPrompts;

  /// <summary>
  /// Pose restored when the map closes and used as the centre by OnCentre; nothing here reassigns
  /// them, so they stay at the parent's origin with no rotation.
  /// </summary>
  private Vector3 _initPos = Vector3.zero;
  private Quaternion _initRot = Quaternion.identity;
  /// <summary>
  /// Start and end of the transition that FixedUpdate blends between; the end rotation pitches down
  /// 45 degrees and turns 45 degrees left.
  /// </summary>
  private Vector3 _startZoom = Vector3.zero;
  private Quaternion _startRot = Quaternion.identity;
  private Quaternion _targetRot = Quaternion.Euler(45f, -45f, 0f);
  private Transform _camRoot;
  private Vector3 _initScale;
  private Vector3 _torque = Vector3.zero;
  private Vector3 _angVel = Vector3.zero;
  private Vector3 _dAngVel = Vector3.zero;
  private Vector3 _thrust = Vector3.zero;
  private Vector3 _vel = Vector3.zero;
  private Vector3 _dVel = Vector3.zero;
  /// <summary>
  /// Local offset of the camera mount at the end of the transition, set on opening to
  /// _initZoomDistance back along -z in map-scaled units.
  /// </summary>
  private Vector3 _targetZoom;
  private float _elapsed = 0f;
  private bool _transitioning = false;
  private bool _fwd;
  private bool _back;
  /// <summary>
  /// Button axis of 1, 0 or -1, kept by BtnAxisFwd and BtnAxisBack.
  /// </summary>
  private float _z;
  private float _zoomThrust;
  private float _zoomVel;
  private float _dZoomVel;
  private bool _inMap = false;
  private bool _centering = false;
  private SmoothUpdate _mySmoothUpdate;
  private SmoothUpdate _camSmoothUpdate;
  /// <summary>
  /// Whether this object was active before a delayed VR reset, so PostVRReset can put it back.
  /// </summary>
  private bool _activeBeforeReset;
  private IInputReader _input;
  private PlayerID _playerID;
  /// <summary>
  /// Opaque and fully transparent versions of the shared ship material colour, faded between during
  /// the transition.
  /// </summary>
  private Color _shipMatCol;
  private Color _shipMatClear;
  private const string SHIP_MAT_COL_PROP = "_Color";
  private Action<MapCam> _onMapReady;
  private Action _onConfirmTeleport;
  private Action _onCancelTeleport;
  private IVRManager _vr;

  [Inject]
  public IVRManager _vrMgr
  {
    set
    {
      // The manager is kept so that OnDestroy can remove the listeners.
      _vr = value;
      value.preReset.AddListener(PreVRReset);
      value.postReset.AddListener(PostVRReset);
    }
  }

  /// <summary>
  /// For a delayed reset, records whether this object was active and switches it on; PostVRReset
  /// switches it back off afterwards if it was off. Non-delayed resets leave it untouched.
  /// </summary>
  private void PreVRReset(bool delayed)
  {
    if (!delayed)
    {
      return;
    }

    _activeBeforeReset = this.gameObject.activeSelf;
    if (!_activeBeforeReset)
    {
      this.gameObject.SetActive(true);
    }
  }

  private void PostVRReset(bool delayed)
  {
    if (!delayed)
    {
      return;
    }

    if (!_activeBeforeReset)
    {
      this.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Per-player flag read on each free-flight step: true swaps which input zooms and which moves
  /// forward.
  /// </summary>
  [Inject(SInput.bMAP_ZOOM)]
  public ISetting<Dictionary<PlayerID, bool>> _zoomMode
  {
    get;
    set;
  }

  [Inject]
  public ITime time
  {
    get;
    set;
  }

  [Inject]
  public IFlightModel _flightModel
  {
    get;
    set;
  }

  /// <summary>
  /// First MapCamMount anywhere below this object, inactive ones included, cached after the first
  /// read; at least one must exist or the index throws.
  /// </summary>
  private Transform camRoot {
    get {
      if (_camRoot == null) {
        _camRoot = GetComponentsInChildren<MapCamMount>(true)[0].transform;
      }
      return _camRoot;
    }
  }

  /// <summary>
  /// Adds the two SmoothUpdate drivers that every motion step writes targets to, and records the
  /// unscaled size so ToggleMap can restore it.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    _mySmoothUpdate = this.gameObject.AddComponent<SmoothUpdate>();
    _camSmoothUpdate = camRoot.gameObject.AddComponent<SmoothUpdate>();
    _initScale = _mySmoothUpdate.currentLocalScale;

    // The clear colour is copied from the material's current colour, so only alpha differs between
    // the two.
    _shipMatCol = _shipMatShared.GetColor(SHIP_MAT_COL_PROP);
    _shipMatClear = _shipMatCol;
    _shipMatClear.a = 0f;

    // Shrinks the cursor by the map scale: with the default 5, a cursor at scale 1 becomes 0.2.
    _cursor.localScale /= _mapScale;
  }

  public void SetupInput(IInputReader input)
  {
    _input = input;
  }

  public void SetupPlayer(PlayerID pid)
  {
    _playerID = pid;
  }

	/// <summary>
	/// Acts only when the state changes, but always restarts the transition. Opening sets the zoom
	/// target, scales this object up and subscribes to input. Closing snaps both drivers back,
	/// clears every motion value, unsubscribes and makes the ship material transparent.
	/// </summary>
	public void ToggleMap(bool on)
  {
    if (_inMap != on)
    {
      if (on)
      {
        // Divided by _mapScale because the mount sits under this scaled object: the default 100 /
        // 5 gives a local offset of 20, which spans 100 world units.
        _targetZoom = -Vector3.forward * _initZoomDistance / _mapScale;
        _mySmoothUpdate.targetLocalScale = _initScale * _mapScale;
        _mySmoothUpdate.ApplyNow();
        _input.onRotate.AddListener(OnRotate);
        _input.onThrust.AddListener(OnThrust);
        _input.onFire1.AddListener(BtnAxisFwd);
        _input.onFire2.AddListener(BtnAxisBack);
        _input.onUse.AddListener(OnCentre);
        _hudToDeactivate.SetActive(false);
      }
      else
      {
        _mySmoothUpdate.targetLocalPosition = _initPos;
        _mySmoothUpdate.targetLocalRotation = _initRot;
        _mySmoothUpdate.targetLocalScale = _initScale;
        _camSmoothUpdate.targetLocalPosition = Vector3.zero;
        _mySmoothUpdate.ApplyNow();
        _camSmoothUpdate.ApplyNow();
        // Velocities and their SmoothDamp rates are zeroed so the next opening starts at rest.
        _torque = _angVel = _dAngVel = Vector3.zero;
        _thrust = _vel = _dVel = Vector3.zero;
        _z = _zoomVel = _dZoomVel = 0f;
        // Rotation is removed here; the other four listeners go through DisableMovement, which can
        // also be called alone to stop panning, zoom buttons and centring while rotation stays
        // live.
        _input.onRotate.RemoveListener(OnRotate);
        DisableMovement();
        _hudToDeactivate.SetActive(true);
        _shipMatShared.SetColor(SHIP_MAT_COL_PROP, _shipMatClear);
      }
    }
    _inMap = on;
    _transitioning = true;
	}

  public void DisableMovement() {
    _input.onThrust.RemoveListener(OnThrust);
    _input.onFire1.RemoveListener(BtnAxisFwd);
    _input.onFire2.RemoveListener(BtnAxisBack);
    _input.onUse.RemoveListener(OnCentre);
  }

  /// <summary>
  /// Stores a one-shot callback that FixedUpdate calls when the current transition ends, then
  /// clears.
  /// </summary>
  public void SetZoomCallback(Action<MapCam> onMapReady) {
    _onMapReady = onMapReady;
  }

  public void MoveTo(Vector3 target, Action<MapCam> onMoved) {
    StartCoroutine(MoveLoop(target, onMoved));
  }

  /// <summary>
  /// Glides the position target at _teleportSpeed, so the duration is distance / speed: 250 units
  /// at the default 100 take 2.5 seconds, with the eased fraction t / time shaping the path. The
  /// local named time hides the injected ITime, so Time.deltaTime here is Unity's own clock. A zero
  /// distance skips the loop and finishes at once.
  /// </summary>
  IEnumerator MoveLoop(Vector3 target, Action<MapCam> onMoved) {
    float time = Vector3.Distance(_mySmoothUpdate.targetPosition, target) / _teleportSpeed;
    float t = 0f;

    Vector3 startPos = _mySmoothUpdate.targetPosition;

    var ease = Interpolate.Ease(_teleportEaseType);

    while (t < time) {
      _mySmoothUpdate.targetPosition = Vector3.Lerp(startPos, target, Interpolate.EaseStateless(ease, t / time));
      t += Time.deltaTime;
      yield return null;
    }
    // The loop's last write uses a fraction below 1, so this lands exactly on the target before
    // the callback runs.
    _mySmoothUpdate.targetPosition = target;

    onMoved(this);
  }

  /// <summary>
  /// Shows the prompts and waits for confirm, or for either menu or UI cancel; whichever fires
  /// first runs its callback. A null callback for that input leaves the listeners and prompts in
  /// place.
  /// </summary>
  public void EnableTeleportInput(Action onConfirm, Action onCancel) {
    _teleportPrompts.SetActive(true);
    _onConfirmTeleport = onConfirm;
    _onCancelTeleport = onCancel;
    _input.onUIConfirm.AddListener(OnConfirmTeleport);
    _input.onMenu.AddListener(OnCancelTeleport);
    _input.onUICancel.AddListener(OnCancelTeleport);
  }

  private void OnConfirmTeleport(InputEvent e) {
    OnTeleportAction(_onConfirmTeleport);
  }

  private void OnCancelTeleport(InputEvent e) {
    OnTeleportAction(_onCancelTeleport);
  }

  /// <summary>
  /// All three listeners are removed before the callback runs, so the callback can call
  /// EnableTeleportInput again and start with a fresh set.
  /// </summary>
  private void OnTeleportAction(Action a) {
    if (a == null) {
      return;
    }

    _input.onUIConfirm.RemoveListener(OnConfirmTeleport);
    _input.onMenu.RemoveListener(OnCancelTeleport);
    _input.onUICancel.RemoveListener(OnCancelTeleport);

    _teleportPrompts.SetActive(false);

    a();
  }

  private void OnRotate(InputRotate rotate)
  {
    // Clamping keeps combined axes at unit length: pitch 1 and yaw 1 become about 0.707 each.
    _torque = Vector3.ClampMagnitude(new Vector3(rotate.pitch, rotate.yaw, rotate.roll), 1f);
  }

  private void OnThrust(InputThrust inThrust)
  {
    _thrust = Vector3.ClampMagnitude(new Vector3(inThrust.x, inThrust.y, inThrust.z), 1f);
  }

  /// <summary>
  /// Fire buttons 1 and 2 form a three-state axis: both held gives 0, and releasing one falls back
  /// to the other. Holding forward gives 1, adding back gives 0, and then releasing forward gives
  /// -1.
  /// </summary>
  private void BtnAxisFwd(InputEvent evt)
  {
    if (evt.state == InputState.STARTED)
    {
      _fwd = true;
      if (!_back)
      {
        _z = 1f;
      }
      else
      {
        _z = 0f;
      }
    }
    else if (evt.state == InputState.ENDED)
    {
      _fwd = false;
      if (_back)
      {
        _z = -1f;
      }
      else
      {
        _z = 0f;
      }
    }
  }

  /// <summary>
  /// Mirror of BtnAxisFwd with the signs swapped.
  /// </summary>
  private void BtnAxisBack(InputEvent evt)
  {
    if (evt.state == InputState.STARTED)
    {
      _back = true;
      if (!_fwd)
      {
        _z = -1f;
      }
      else
      {
        _z = 0f;
      }
    }
    else if (evt.state == InputState.ENDED)
    {
      _back = false;
      if (_fwd)
      {
        _z = 1f;
      }
      else
      {
        _z = 0f;
      }
    }
  }

  /// <summary>
  /// Stops all motion and snaps to the centred view: the initial position, the transition's end
  /// rotation and the opening zoom. Torque and thrust are left alone, so held input resumes on the
  /// next step.
  /// </summary>
  private void OnCentre(InputEvent evt)
  {
    _angVel = Vector3.zero;
    _vel = Vector3.zero;
    _dAngVel = Vector3.zero;
    _dVel = Vector3.zero;
    _zoomVel = 0f;
    _dZoomVel = 0f;
    _mySmoothUpdate.targetLocalPosition = _initPos;
    _mySmoothUpdate.targetLocalRotation = _targetRot;
    _camSmoothUpdate.targetLocalPosition = _targetZoom;
    _mySmoothUpdate.ApplyNow();
    _camSmoothUpdate.ApplyNow();
  }

  /// <summary>
  /// Each physics step either advances the transition or, once it is over, runs free flight; thrust
  /// is cleared at the end either way.
  /// </summary>
  private void FixedUpdate()
  {
    if (_transitioning == true)
    {
      // Normalised progress: with the default 0.5 s and a 0.02 s step, _elapsed grows by 0.04 per
      // step and passes 1 after about 26 steps.
      _elapsed += time.deltaTime / _transitionInTime;

      // One curve shapes rotation, zoom and ship alpha together; on the last step it is sampled
      // slightly past 1.
      _mySmoothUpdate.targetLocalRotation = Quaternion.Slerp(_startRot, _targetRot, _transitionCurve.Evaluate(_elapsed));
      _camSmoothUpdate.targetLocalPosition = Vector3.Lerp(_startZoom, _targetZoom, _transitionCurve.Evaluate(_elapsed));
      _shipMatShared.SetColor(SHIP_MAT_COL_PROP, Color.Lerp(_shipMatClear, _shipMatCol, _transitionCurve.Evaluate(_elapsed)));

      if (_elapsed > 1f)
      {
        _elapsed = 0f;
        _transitioning = false;
        // The ready callback fires once per SetZoomCallback and is cleared so later transitions
        // don't repeat it.
        if (_onMapReady != null) {
          _onMapReady(this);
          _onMapReady = null;
        }
      }
    }
    else
    {
      var delta = time.deltaTime;

      if (!_centering)
      {
        // With zoom mode on, thrust z zooms and the button axis moves forward; with it off, the
        // buttons zoom and thrust z moves.
        if (_zoomMode.val[_playerID])
        {
          _zoomThrust = Mathf.Clamp(_thrust.z, -1f, 1f);
          _thrust.z = _z;
        }
        else
        {
          _zoomThrust = _z;
        }

        // The target rate is torque × 360 × _rotRate degrees per second, so full input at the
        // default 0.5 gives 180. Roll is dropped after damping.
        _angVel = Vector3.SmoothDamp(_angVel, _torque * 360f * _rotRate, ref _dAngVel, _rotSmoothTime, 999f, delta);
        _angVel.z = 0f;

        // No delta is passed, so this damp uses Unity's Time.deltaTime rather than the injected
        // clock used around it.
        _vel = Vector3.SmoothDamp(_vel, _thrust, ref _dVel, _moveSmoothTime);

        _zoomVel = Mathf.SmoothDamp(_zoomVel, _zoomThrust * _zoomRate, ref _dZoomVel, _zoomSmoothTime, 999f, delta);

        float zoomFactor;
        // World distance is local z × _mapScale. Zoom moves only while that exceeds 1.1 × the
        // minimum (11 by default) or while zooming out, since negative velocity moves the mount
        // back.
        if (Mathf.Abs(_camSmoothUpdate.targetLocalPosition.z * _mapScale) > (_minZoomDistance * 1.1) || _zoomVel < 0f) {
          // This is the fraction of the way from minimum to threshold: 55 with 10 and 100 gives
          // 0.5. Mathf.Lerp clamps it, so the step shrinks to 0 at the minimum and is full at or
          // past the threshold.
          zoomFactor = (Mathf.Abs(_camSmoothUpdate.targetLocalPosition.z * _mapScale) - _minZoomDistance) / (_threshZoomDistance - _minZoomDistance);
          _camSmoothUpdate.targetLocalPosition += Vector3.forward * Mathf.Lerp(0f, _zoomVel / _mapScale, zoomFactor);

          // Past the maximum, the mount is snapped back onto it: 500 / 5 = 100 local units by
          // default.
          if (Mathf.Abs(_camSmoothUpdate.targetLocalPosition.z * _mapScale) > _maxZoomDistance) {
            _camSmoothUpdate.targetLocalPosition = Vector3.forward * -_maxZoomDistance / _mapScale;
          }
        }
        else {
          zoomFactor = 0f;
        }

        Vector3 worldVel = camRoot.TransformDirection(_vel);
        // Pan speed runs from a third of full at the minimum zoom to full at the threshold, again
        // clamped by Lerp.
        _mySmoothUpdate.targetPosition += Vector3.Lerp(worldVel / 3f, worldVel, zoomFactor) * delta * _speed;

        // Near straight up or down (dot past 0.99, about 8 degrees from vertical), pitch that
        // would turn further toward vertical is stopped.
        float dot = Vector3.Dot(camRoot.forward, transform.parent.up);
        if ((dot > 0.99 && _angVel.x < 0f) || (dot < -0.99 && _angVel.x > 0f)) {
          _angVel.x = 0f;
        }

        _mySmoothUpdate.targetLocalEulerAngles += _angVel * delta;
      }
      else
      {
        // Centring slides the position target to zero until it is within 0.01, then hands back to
        // free flight.
        if (_mySmoothUpdate.targetLocalPosition.magnitude > 0.01f)
        {
          _mySmoothUpdate.targetLocalPosition = Vector3.zero;
        }
        else
        {
          _centering = false;
        }
      }
    }
    // Thrust holds only input received since the previous step; without fresh OnThrust calls, the
    // move target falls to zero.
    _thrust.x = _thrust.y = _thrust.z = 0f;
  }

  /// <summary>
  /// The shared material is set back to its opaque colour because changes to it outlive this
  /// object.
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();
    _shipMatShared.SetColor(SHIP_MAT_COL_PROP, _shipMatCol);
    if (_vr != null)
    {
      _vr.preReset.RemoveListener(PreVRReset);
      _vr.postReset.RemoveListener(PostVRReset);
    }
  }
}
