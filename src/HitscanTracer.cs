/*
 * Effects that outlive or manage whatever spawned them. The tracer detaches when Persist is
 * called, fixes its line's far end at that moment and then fades out. Emitters delete themselves
 * once no particles remain. The light-shaft helper joins a shared camera-effect list and applies
 * quality settings pushed through injected settings. Telegraph and shield components spawn or
 * animate visuals on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class HitscanTracer : PersistentFX {

	[SerializeField] float prob = 1;
	[SerializeField] float lifetime = 0.1f;
	[SerializeField] float rearBias = 3;
	[SerializeField] bool singleFrame;
	bool kill = false;
	[SerializeField] float sustain = 0;
	[SerializeField] Color startCol;
	[SerializeField] Color endCol;
	Color scol0;
	Color scol1;
	Color ecol;
	LineRenderer lr;
	bool show;

	void Awake() {
		// With prob below 1, the tracer is shown only with that chance. A hidden one keeps show
		// false, so Persist and Update skip it.
		if (prob == 1 || UnityEngine.Random.Range (0f, 1f) < prob) {
			show = true;
			lr = GetComponent<LineRenderer>();

			scol0 = startCol;
			scol1 = endCol;
			ecol = Color.black;

			// Both ends start rearBias units behind the object, so the line has zero length until
			// Persist moves the far end.
			lr.SetPosition(0, transform.position-transform.forward*rearBias);
			lr.SetPosition(1, transform.position-transform.forward*rearBias);

			lr.SetColors(scol0, scol1);

			// From here on, sustain holds the remaining lifetime at which fading starts. Example:
			// lifetime 0.1 and sustain 0.03 give 0.07, so the colours hold for 0.03s and then fade
			// to black as lifetime/0.07 falls to zero. A sustain larger than lifetime would make
			// this negative, which the check rejects.
			sustain = lifetime - sustain;
			if (sustain < 0) {
				throw new UnityException("HitscanTracer lifetime must be greater than sustain time");
			}
		}
	}

	public override void Persist() {
		if (show) {
			transform.parent = null;
			lr.SetPosition(1, transform.position);
		}
	}

	void Update() {
		if (show) {
			if (!singleFrame) {
				if (lifetime < sustain) {
					lr.SetColors(Color.Lerp(ecol, scol0, lifetime / sustain), Color.Lerp(ecol, scol1, lifetime / sustain));
					if (lifetime < 0) {
						Destroy(gameObject);
					}
				}
				lifetime -= Time.deltaTime;
			} else {
				// A single-frame tracer survives one Update and is destroyed on the next.
				if (kill) {
					Destroy(this.gameObject);
				} else {
					kill = true;
				}
			}
		}
	}
}

[RequireComponent (typeof (ParticleSystem))]
public class KillEmitterOnSleep : MonoBehaviour {

	ParticleSystem ps;

	void Awake() {
		ps = GetComponent <ParticleSystem>();
		if (ps == null) {
			ps = GetComponentInChildren<ParticleSystem>();
		}
		// A random first delay spreads the once-per-second IsAlive checks of many emitters across
		// different frames.
		_timeTilTick = UnityEngine.Random.Range(0f, _tick);
	}
	
	float _timeTilTick;
	float _tick = 1f;
	void Update () {
		_timeTilTick -= Time.deltaTime;
		if (_timeTilTick <= 0) {
			_timeTilTick = _tick;
			if (!ps.IsAlive()) {
				Destroy (this.gameObject);
			}
		}
	}
}

[ExecuteInEditMode]
[RequireComponent(typeof(LightShafts))]
public class LightShaftHelper : strange.extensions.mediation.impl.View, ICamFX {

	[SerializeField] bool _forceVisible;

	ISettingWriter<List<ICamFX>> _icl;
	[Inject(GCamFX.LIGHT)]
	public ISettingWriter<List<ICamFX>> icl {
		get {
			return _icl;
		}
		set {
			// Injection adds this component to the list bound under GCamFX.LIGHT, the same tag
			// FXCamVolumetrics reads; OnDestroy removes it again.
			_icl = value;
			_icl.val.Add(this);
		}
	}
	
	[Inject(SWorld.lVOLUMETRIC_LAYERS)]
	public ISetting<LayerMask> occlusionLayers {
		set {
			ls.m_CullingMask = value.val;
		}
	}

	ISetting<VolumetricMode> _effectEnabled;
	[Inject(SPerf.eVOLUMETRIC)]
	public ISetting<VolumetricMode> effectEnabled {
		get {
			return _effectEnabled;
		}
		set {
			// Subscribing and then applying the current value at once keeps the light shafts
			// correct even if the setting never changes later.
			_effectEnabled = value;
			_effectEnabled.onChange.AddListener(OnSwitchSetting);
			OnSwitchSetting(_effectEnabled.val);
		}
	}

	ISetting<bool> _lowQuality;
	[Inject(SPerf.bLOW_QUALITY_VOLUMETRICS)]
	public ISetting<bool> lowQuality {
		get {
			return _lowQuality;
		}
		set {
			_lowQuality = value;
			_lowQuality.onChange.AddListener(OnLowQuality);
			OnLowQuality(_lowQuality.val);
		}
	}

	int _mapRes;
	int _longSamples;
	int _crossSamples;

	LightShafts _ls;
	LightShafts ls {
		get {
			if (_ls == null) {
				_ls = GetComponent<LightShafts>();
				// The inspector values for resolution and sample counts are captured on first
				// access, as the baseline that the low-quality toggle halves and restores.
				_mapRes = _ls.m_ShadowmapRes;
				_longSamples = _ls.m_EpipolarSamples;
				_crossSamples = _ls.m_EpipolarLines;
			}
			return _ls;
		}
	}

	protected override void Awake() {
		base.Awake();
		// The camera list stays empty until an FXCam supplies its cameras through PreRender.
		ls.m_Cameras = null;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (icl != null && icl.val != null) {
			icl.val.Remove(this);
		}
		if (_effectEnabled != null) {
			_effectEnabled.onChange.RemoveListener(OnSwitchSetting);
		}
		if (_lowQuality != null) {
			_lowQuality.onChange.RemoveListener(OnLowQuality);
		}
	}

	public void PreRender(Camera[] cams) {
		ls.m_Cameras = cams;
		ls.forceVisible = _forceVisible;
	}

	public void RemoveCamera(Camera cam) {
	}

	void OnSwitchSetting(VolumetricMode mode) {
		switch(mode) {
		case VolumetricMode.OFF:
			ls.enabled = false;
			break;
		case VolumetricMode.STATIC:
			ls.m_ShadowmapMode = LightShaftsShadowmapMode.Static;
			ls.SetShadowmapDirty();
			ls.enabled = true;
			break;
		case VolumetricMode.DYNAMIC:
			ls.m_ShadowmapMode = LightShaftsShadowmapMode.Dynamic;
			ls.enabled = true;
			break;
		}
	}

	void OnLowQuality(bool low) {
		if (low) {
			// Low quality halves each value, with floors of 64, 64 and 54. Example: a shadow map
			// of 1024 becomes 512, while 100 epipolar lines become 54 rather than 50.
			ls.m_ShadowmapRes = Mathf.Max(64, _mapRes / 2);
			ls.m_EpipolarSamples = Mathf.Max(64, _longSamples / 2);
			ls.m_EpipolarLines = Mathf.Max(54, _crossSamples / 2);
		} else {
			ls.m_ShadowmapRes = _mapRes;
			ls.m_EpipolarSamples = _longSamples;
			ls.m_EpipolarLines = _crossSamples;
		}
	}
}

public class MobTelegraphFX : MonoBehaviour {

	ParticleSystem[] _loops;
	[SerializeField] GameObject[] _oneShots;

	[SerializeField] int _maxOneShots;
	[SerializeField] int _minOneShots = 1;
	
	void Awake() {
		_loops = GetComponentsInChildren<ParticleSystem>();
	}
	
	public void Fire(bool on) {
		foreach(var l in _loops) {
			var em = l.emission;
			em.enabled = on;
		}
		if (on) {
			// A _maxOneShots of zero or less spawns every one-shot. Otherwise a random count from
			// min to max inclusive is spawned, each with a distinct prefab index. The ri list
			// starts filled with -1 so each draw loop runs at least once. Example: min 1 and max 2
			// over three prefabs spawn one or two different prefabs.
			if (_maxOneShots <= 0) {
				foreach(var os in _oneShots) {
					Instantiate(os, transform.position, transform.rotation);
				}
			} else {
				int no = UnityEngine.Random.Range(_minOneShots, _maxOneShots + 1);
				var ri = new List<int>();
				for(int i = 0; i < no; i++) {
					ri.Add(-1);
				}
				for(int i = 0; i < no; i++) {
					int r = -1;
					while(ri.Contains(r)) {
						r = UnityEngine.Random.Range(0, _oneShots.Length);
					}
					Instantiate(_oneShots[r], transform.position, transform.rotation);
					ri[i] = r;
				}
			}
		}
	}
}

public class PersistentFX : MonoBehaviour {

	[SerializeField] bool _stopSpawningOnDisconnect = true;

	public virtual void Persist() {
		transform.parent = null;
		// Detaching leaves the effect in place when its spawner moves or is destroyed, and
		// stopping the particle system lets particles already emitted finish.
		if (_stopSpawningOnDisconnect) {
			var ps = GetComponent<ParticleSystem>();
			if (ps != null) {
				ps.Stop();
			}
		}
	}
}

public class ShieldShell : MonoBehaviour {

	Vector3 initScale;
	float t;
	float fadeLimit;

	[SerializeField] float expandTime = .2f;
	[SerializeField] float lifetime = 5f;
	[SerializeField] float fadeTime = .5f;
	[SerializeField] EaseType scaleEaseIn = EaseType.EaseInOutQuad;
	[SerializeField] EaseType scaleEaseOut = EaseType.EaseInOutQuad;
	[SerializeField] float alpha = .2f;

	Interpolate.EaseFunction _easeIn;
	Interpolate.EaseFunction easeIn {
		get {
			if (_easeIn == null) {
				_easeIn = Interpolate.Ease(scaleEaseIn);
			}
			return _easeIn;
		}
	}
	
	Interpolate.EaseFunction _easeOut;
	Interpolate.EaseFunction easeOut {
		get {
			if (_easeOut == null) {
				_easeOut = Interpolate.Ease(scaleEaseOut);
			}
			return _easeOut;
		}
	}

	Material _mat;
	Material mat {
		get {
			if (_mat == null) {
				_mat = GetComponentInChildren<Renderer>().material;
			}
			return _mat;
		}
	}
	
	Color startCol;
	Color mainCol;
	Color clearCol;

	void Awake() {
		// fadeLimit is the time at which the closing fade begins; with the defaults, 5 - 0.5 gives
		// 4.5s. Between expandTime and fadeLimit, Update changes nothing and the last expand
		// values stay.
		fadeLimit = lifetime - fadeTime;
		initScale = transform.localScale;
		startCol = mat.GetColor("_TintColor");
		mainCol = clearCol = startCol;
		mainCol.a = alpha;
		clearCol.a = 0;
	}

	void Update() {
		if (t > lifetime) {
			Destroy(this.gameObject);
		} else if (t < expandTime) {
			transform.localScale = initScale * easeIn(.25f, .75f, t, expandTime);
			mat.SetColor("_TintColor", Color.Lerp(startCol, mainCol, t / expandTime));
		} else if (t > fadeLimit) {
			transform.localScale = initScale * easeOut(1, -.5f, t - fadeLimit, fadeTime);
			mat.SetColor("_TintColor", Color.Lerp(mainCol, clearCol, (t-fadeLimit) / fadeTime));
		}
		t += Time.deltaTime;
	}

	void OnDestroy() {
		Destroy(mat);
	}
}
