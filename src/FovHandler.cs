/*
 * Scales the camera's field of view from a float setting by an eased factor, weighted by how
 * strongly the camera controller's dot value applies. ChangeFOV starts a transition, Update
 * advances it each frame, and UpdateFOV writes the result. Setting changes, Start and every
 * transition step funnel into UpdateFOV, which does nothing while VR is active or before camCtrl
 * is assigned.
 */
using Unity.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;

public class FovHandler : View {
	private ISetting<float> _fov;
	[Inject] public IVRManager _vrMgr { get; set; }

	[Inject(SPerf.fFOV)]
	public ISetting<float> fov {
		get {
			return _fov;
		}
		// Each assignment moves the listener from the old setting to the new one.
		set {
			if (_fov != null) {
				_fov.onChange.RemoveListener(OnChangeFOV);
			}
			value.onChange.AddListener(OnChangeFOV);
			_fov = value;
		}
	}
	/// <summary>
	/// Not injected; until it is assigned from outside, UpdateFOV leaves the camera untouched.
	/// </summary>
	public ICameraController camCtrl {
		private get; set;
	}

	private Camera cam {
		get {
			if (_cam == null) {
				_cam = GetComponent<Camera>();
			}
			return _cam;
		}
	}

	private Camera _cam;
	private Interpolate.EaseFunction ease {
		get {
			if (_ease == null) {
				_ease = Interpolate.Ease(EaseType.EaseOutCubic);
			}
			return _ease;
		}
	}

	private Interpolate.EaseFunction _ease;

	private float _factor = 1.0f;
	private float _targetFactor = 1.0f;
	private float _dur = 1.0f;
	private float _startFactor = 1.0f;
	private float _elapsed = 1.0f;
	public void ChangeFOV(float fac, float lerpTime, EaseType easeType) {
		// The new duration scales with how far the previous transition got, so one interrupted at
		// half way with lerpTime 2 runs for 1 second.
		_dur = Mathf.Max(_elapsed * lerpTime, 0.01f);
		_elapsed = 0;
		_startFactor = _factor;
		_targetFactor = fac;
		_ease = Interpolate.Ease(easeType);
	}

	protected override void Start() {
		base.Start();
		UpdateFOV();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (_fov != null) {
			_fov.onChange.RemoveListener(OnChangeFOV);
		}
	}

	private void OnChangeFOV(float f) {
		UpdateFOV();
	}

	private void Update() {
		if (_targetFactor != _factor) {
			// Progress is kept as a fraction of the duration rather than in seconds.
			_elapsed += Time.deltaTime/_dur;
			_factor = Interpolate.EaseStateless(ease, _startFactor, _targetFactor, _elapsed);
			UpdateFOV();
		}
	}

	private void UpdateFOV() {
		if (cam == null || camCtrl == null || _vrMgr.vrActive) {
			return;
		}
		// With a base of 60, factor 0.8 and dot 0.5, Lerp gives 0.9 and the view becomes 54.
		cam.fieldOfView = fov.val * Mathf.Lerp(1, _factor, Mathf.Abs(camCtrl.dot));
	}
}
