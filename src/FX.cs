/*
 * Short-lived weapon visuals and camera hooks. Most components drive a LineRenderer, particle
 * emission or a material's _TintColor from timers advanced in Update or a coroutine. They then
 * destroy their object and the material instance they created. The camera classes fetch a shared
 * effect list from the injection binder, using a tag chosen by each subclass, and before every
 * render they hand their camera to each effect in that list.
 */
using UnityEngine;
using FMODUnity;

using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class AutoAimFX : MonoBehaviour {

	[SerializeField] float bezierStrengthFactor = 0.5f;
	[SerializeField] float minSegLength = .5f;
	[SerializeField] float maxSegLength = 5f;
	[SerializeField] float minDeviation = .5f;
	[SerializeField] float maxDeviation = 2f;
	[SerializeField] float minTime = .05f;
	[SerializeField] float maxTime = .2f;
	[SerializeField] [Range(0,1)] float sustainFactor = .5f;
	[SerializeField] float angleOffsetMax = 3f;
	[SerializeField] float dummyDistanceFactorMin = .3f;
	[SerializeField] float dummyDistanceFactorMax = .5f;
	[SerializeField] float dummyDeviationFactor = .25f;

	Vector3[] points;
	LineRenderer lr;

	Transform _owner;
	Vector3 lastOwnerPos;
	float arcLength;
	List<float> segs;
	bool fired;

	void Awake() {
		lr = GetComponent<LineRenderer>();
	}

	/// <summary>
	/// Picks a random point ahead of the effect, by default between 30% and 50% of range, and
	/// offsets it on each axis by up to a quarter of range, so a shot with no real target still
	/// draws an arc. Example: range 10 gives a forward distance of 3 to 5 and an offset of up to
	/// 2.5 either way per axis.
	/// </summary>
	public void Fire(float range, Transform owner) {
		var forward = transform.position + (UnityEngine.Random.Range(range * dummyDistanceFactorMin, range * dummyDistanceFactorMax)) * transform.forward + new Vector3(
			 UnityEngine.Random.Range(-range * dummyDeviationFactor, range * dummyDeviationFactor),
			 UnityEngine.Random.Range( -range * dummyDeviationFactor, range * dummyDeviationFactor),
			 UnityEngine.Random.Range( -range * dummyDeviationFactor, range * dummyDeviationFactor));
		Fire(forward, owner);
	}

	public void Fire(Vector3 target, Transform owner) {
		if (fired) {
			return;
		}
		// Unparenting keeps the line in world space so the weapon does not carry it; owner
		// movement is applied by hand in Update instead.
		transform.parent = null;

		_owner = owner;
		lastOwnerPos = _owner.position;
		var dir = target - transform.position;
		arcLength = dir.magnitude;
		dir.Normalize();
		// The quadratic Bezier control point lies along the effect's forward axis, tilted randomly
		// by up to angleOffsetMax degrees per axis, at bezierStrengthFactor of the straight
		// distance to the target.
		var bezierTarg = transform.position + Quaternion.Euler(UnityEngine.Random.Range(-angleOffsetMax,angleOffsetMax), UnityEngine.Random.Range(-angleOffsetMax, angleOffsetMax), UnityEngine.Random.Range(-angleOffsetMax, angleOffsetMax)) * transform.forward*arcLength*bezierStrengthFactor;
		float curLength = 0f;

		// Randomly choose segment lengths until we exceed target length
		segs = new List<float>();
		while(curLength < arcLength) {
			float seg = UnityEngine.Random.Range(minSegLength, maxSegLength);
			segs.Add(seg);
			curLength += seg;
		}
		// Compress to target length
		float compFactor = arcLength / curLength;
		for(int i = 0; i < segs.Count; i++) {
			segs[i] *= compFactor;
		}

		// Form much less curved path based on randomly selected lengths
		points = new Vector3[segs.Count];
		float lenTillNow = 0f;
		points[0] = transform.position;
		for(int i = 1; i < points.Length - 1; i++) {
			lenTillNow += segs[i-1]/arcLength;
			points[i] = Vector3.Lerp(Vector3.Lerp(transform.position, bezierTarg, lenTillNow), Vector3.Lerp(bezierTarg, target, lenTillNow), lenTillNow) +
			new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized*UnityEngine.Random.Range(minDeviation, maxDeviation);
		}
		points[points.Length-1] = target;

		// Apply
		lr.SetVertexCount(points.Length);
		int j = 0;
		foreach(Vector3 p in points) {
			lr.SetPosition(j, p);
			j++;
		}

		StartCoroutine(Fade());

		fired = true;
	}

	IEnumerator Fade() {
		float totalTime = UnityEngine.Random.Range(minTime, maxTime);
		// sustainT is the remaining time at which fading starts. With the default sustainFactor of
		// 0.5 and a totalTime of 0.2, the line holds full colour for 0.1s and then fades to black
		// over the last 0.1s before the object is destroyed.
		float sustainT = totalTime - (totalTime*sustainFactor);
		float t = totalTime;
		while(t > sustainT) {
			t -= Time.deltaTime;
			yield return SL0.Wait.eof;
		}
		// Fade
		var col = lr.material.GetColor("_TintColor");
		var end = Color.black;
		while(t > 0) {
			t -= Time.deltaTime;
			lr.material.SetColor("_TintColor", Color.Lerp(end,col,t / sustainT));
			yield return SL0.Wait.eof;
		}
		Destroy(this.gameObject);
	}

	void Update() {
		if (_owner)	{
			var dir = _owner.position - lastOwnerPos;
			lastOwnerPos = _owner.position;
			float curLength = 0f;
			for(int i = 0; i < points.Length; i++) {
				// Each point moves by the owner's displacement since the last frame: fully at the
				// start, tapering linearly to nothing at the target end. The origin follows the
				// owner while the far end stays put.
				points[i] += Vector3.Lerp(dir, Vector3.zero, curLength / arcLength);
				lr.SetPosition(i, points[i]);
				curLength += segs[i];
			}
		}
	}

	void OnDestroy() {
		// Reading lr.material made a per-instance copy of the material, and that copy is released
		// here.
		Destroy(lr.material);
	}
}

/// Used for very specific components of weapon fx to alleviate need for mess of coroutines. Used fo v1 flamethrower jets
public class ContinuousWeaponFX : MonoBehaviour {

	ParticleSystem _ps;
	ParticleSystem ps {
		get {
			// On first access the system is cached and started with its emission off, so particles
			// flow only after PlayMain enables emission.
			if (_ps == null) {
				_ps = GetComponent<ParticleSystem>();
				_ps.Play();
			ParticleSystem.EmissionModule em = ps.emission;
				em.enabled = false;
			}
			return _ps;
		}
	}

	ParticleSystem[] _children;
	ParticleSystem[] children {
		get {
			if (_children == null) {
				_children = GetComponentsInChildren<ParticleSystem>();
			}
			return _children;
		}
	}
	

	void Start() {
		Stop();
	}

	public void PlayWarmup() {
		foreach(var c in children) {
			c.Play();
		}
	}

	public void PlayMain() {
		ParticleSystem.EmissionModule em = ps.emission;
		em.enabled = true;
	}

	public void Stop() {
		ParticleSystem.EmissionModule em = ps.emission;
		em.enabled = false;
		// GetComponentsInChildren also returns the system on this object itself. Stop therefore
		// halts every system, and PlayWarmup restarts them all, with root emission still off until
		// PlayMain.
		foreach(var c in children) {
			c.Stop();
		}
	}
}

public class EnemyShieldShell : MonoBehaviour {
	
	public bool shieldEnabled = false;

	Vector3 initScale;
	float t;
	float fadeLimit;

	[SerializeField] float expandTime = .2f;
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
		initScale = transform.localScale;
		startCol = mat.GetColor("_TintColor");
		mainCol = clearCol = startCol;
		mainCol.a = alpha;
		clearCol.a = 0;
	}

	[Header("Sound")]
	[EventRef][SerializeField] string loop;
	FMOD.Studio.EventInstance _loopEvent;
	FMOD.Studio.EventInstance loopEvent {
		get {
            if (_loopEvent == null) {
				_loopEvent = Sound.CreateInstance(loop);
			}
			return _loopEvent;
		}
	}
	[EventRef][SerializeField] string close;

	/// <summary>
	/// The t clock restarts at 0 on every real toggle. While enabled, the shell eases in scale and
	/// tint over expandTime and then holds initScale. While disabled, it eases out over fadeTime
	/// and then stays at zero scale.
	/// </summary>
	void Update() {
		if (shieldEnabled) {
			 if (t < expandTime) {
				transform.localScale = initScale * easeIn(.25f, .75f, t, expandTime);
				mat.SetColor("_TintColor", Color.Lerp(startCol, mainCol, t / expandTime));
			} else {
				transform.localScale = initScale;	
			}
		} else if (t < fadeTime) {
			transform.localScale = initScale * easeOut(1, -1, t, fadeTime);
			mat.SetColor("_TintColor", Color.Lerp(mainCol, startCol, t / fadeTime));
		} else {
			transform.localScale = Vector3.zero;
		}
		t += Time.deltaTime;
	}

	void OnDestroy() {
		Destroy(mat);
        FMOD.Studio.PLAYBACK_STATE state = new FMOD.Studio.PLAYBACK_STATE();
        // The loop is only touched if it was ever created, so teardown does not create one through
        // the getter. A loop that is still playing is stopped immediately before it is released.
        if (_loopEvent != null) {
			loopEvent.getPlaybackState(ref state);
			if (state != FMOD.Studio.PLAYBACK_STATE.STOPPED) {
				loopEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			}
			loopEvent.release();
		}
	}

	public void ToggleShield(bool shieldEnabled) {
		// Only a real change resets the clock and drives sound. Enabling starts the looping event
		// at this object's position; disabling lets the loop fade out and plays the close sound
		// once.
		if (this.shieldEnabled != shieldEnabled) {
			this.shieldEnabled = shieldEnabled;
			t = 0;

			if (shieldEnabled) {
                if (loopEvent != null) {
					loopEvent.start();
					loopEvent.set3DAttributes(RuntimeUtils.To3DAttributes(this.gameObject));
				}
			} else {
                if (loopEvent != null) {
                    loopEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				}
				Sound.PlayOneShot(close, transform.position);
			}
		}
	}
}

public class ExplosionSplashFX : MonoBehaviour {

	[SerializeField] float _lifetime = 0.05f; // maintain alpha
	
	void Awake() {
		// The splash stays hidden, and its Update countdown does not run, until Explode scales,
		// tints and shows it.
		gameObject.SetActive(false);
	}

	public void Explode(float radius, Color col) {
		transform.localScale *= radius;
		var mat = GetComponent<Renderer>().material;
		mat.SetColor("_TintColor", col);
		gameObject.SetActive(true);
	}

	void Update() {
		if (_lifetime <= 0) {
			Destroy(this.gameObject);
		}
		_lifetime -= Time.deltaTime;
	}

	void OnDestroy() {
		Destroy(GetComponent<Renderer>().material);
	}
}


[RequireComponent(typeof(Camera))]
public class FXCam : strange.extensions.mediation.impl.View {
	
	protected virtual GCamFX listTag {
		get {
			throw new System.NotImplementedException("CamFX list tag must be overriden in children of FXCam");
		}
	}

	public ISetting<List<ICamFX>> fx { get; set; }
	[Inject]
    public strange.extensions.injector.api.IInjectionBinder injectionBinder {
		set {
			// The injected binder is used only to look up the effect list under the subclass's
			// tag. The base tag getter throws, so FXCam only works through a subclass.
			fx = value.GetInstance<ISetting<List<ICamFX>>>(listTag);
		}
	}

	Camera _cam;
	Camera cam {
		get {
			if (_cam == null) {
				_cam = GetComponent<Camera>();
			}
			return _cam;
		}
	}

	Camera[] _cams;
	Camera[] cams {
		get {
			if (_cams == null) {
				// Effects take an array of cameras, so a one-element array is built once and
				// reused every frame.
				_cams = new Camera[] {cam};
			}
			return _cams;
		}
	}

	void OnPreRender() {
		if (fx != null && fx.val != null) {
			for(int i = 0; i < fx.val.Count; i++) {
				fx.val[i].PreRender(cams);
			}
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (fx != null && fx.val != null) {
			for(int i = 0 ; i < fx.val.Count; i++) {
				fx.val[i].RemoveCamera(cam);
			}
		}
	}
}

public class FXCamGui : FXCam {
	protected override GCamFX listTag {
		get {
			return GCamFX.UI;
		}
	}
}

public class FXCamVolumetrics : FXCam {
	protected override GCamFX listTag {
		get {
			return GCamFX.LIGHT;
		}
	}
}

public class FlamethrowerJet : ContinuousWeaponFX {
}
