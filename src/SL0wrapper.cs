/*
 * Static access point for level generation, forwarding to services injected into a single
 * instance. Init stores that instance, so every static member depends on it having run.
 * OnPreGenerate pauses players, mutes audio and shows the load screen. OnPostGenerate runs
 * DelayStart, which initializes rooms, visual nodes and spawns over several frames. DelayStart
 * then notifies players and dispatches the load screen again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TextSystems;
using UnityEngine;

public class SL0Wrapper {
	private static SL0Wrapper _instance;
	[Inject] public IMobPoolMgr _poolMgr { get; set; }
	[Inject] public ILevelMgr _levelMgr { get; set; }
	[Inject] public IVRManager _vrMgr { get; set; }
	[Inject] public ISoundMgr _audio { get; set; }
	[Inject(SWorld.fDROP_FLATNESS)] public ISettingWriter<float> _dropFlatness { get; set; }
	[Inject(WorldFactor.SPAWN_FLATNESS_SCALE)] public ISetting<float> _spawnFlatnessScale { get; set; }
	[Inject] public LoadScreenSignal _loadScreen { get; set; }
	[Inject] public ISetting<Dictionary<PlayerID, IPlayer_Mediator>> _players { get; set; }
	[Inject(SInput.bPAUSE_PLAYER)] public ISettingWriter<Dictionary<PlayerID, bool>> _pauseInput { get; set; }
	[Inject] public ISettingWriter<GameState> _gameState { get; set; }

	private double _lastFrameTime = 0;
	private Stopwatch _sw = new Stopwatch();
	private float _frameTime = 0;

	public static float loadFps { get { return _instance._vrMgr.loadFps; } }
	public static int difficulty { get { return _instance._levelMgr.difficulty; } }
	public static float spawnFlatnessScale { get { return _instance._spawnFlatnessScale.val; } }

	/// <summary>
	/// Frame budget check: returns true once more than _frameTime seconds have passed since the
	/// last true result. At 30 load fps that is about 0.033 seconds.
	/// </summary>
	private bool CheckTime() {
		if (_sw.Elapsed.TotalSeconds - _lastFrameTime > _frameTime) {
			_lastFrameTime = _sw.Elapsed.TotalSeconds;
			return true;
		}
		return false;
	}

	[PostConstruct]
	public void Init() {
		_instance = this;
		_gameState.val = GameState.GENERATING;
	}

	public static List<string> RollMob(MobPoolName pool, int minTypes, int maxTypes, int instances, float flatness) {
		return _instance._poolMgr.Roll(pool, minTypes, maxTypes, instances, flatness);
	}

	public static void SetDropFlatness(float val) {
		// Only at difficulty 0 is the value clamped, so 1.4 becomes 1 there but passes unchanged
		// otherwise.
		if (_instance._levelMgr.difficulty == 0) {
			val = Mathf.Clamp01(val);
		}
		_instance._dropFlatness.val = val;
	}

	public static void SetLoadingPercentage(float lpc) {
		LoadingScreen.loadPercent = lpc;
	}

	public static void OnPreGenerate() {
		// Each level is generated anew, the context kept from the last.
		_instance._gameState.val = GameState.GENERATING;
		foreach (PlayerID id in Tools.EnumValues<PlayerID>()) {
			// Only players that already have a pause entry are paused; no new keys are added.
			if (_instance._pauseInput.val.ContainsKey(id)) {
				_instance._pauseInput.val[id] = true;
			}
		}
		_instance._audio.audioEnabled = false;
		Coroutiner.StartCoroutine(_instance.DelayLoadScreen());
	}

	public static void OnPostGenerate() {
		Coroutiner.StartCoroutine(_instance.DelayStart());
		_instance._gameState.val = GameState.SPAWNING;
	}

	private IEnumerator DelayLoadScreen() {
		// Waits one frame before dispatching the load screen.
		yield return null;
		_loadScreen.Dispatch(_levelMgr.currentLevel - 1, true, string.Empty);
	}

	private void ResetSW() {
		_sw.Stop();
		_sw.Reset();
		_lastFrameTime = 0;
		_sw.Start();
	}

	private IEnumerator DelayStart() {
		_frameTime = 1 / loadFps;
		_sw.Start();

		int frames = 0;
		// Several items can be processed in one frame; the coroutine yields only when the time
		// budget is spent.
		for (int i = 0; i < SUBGEN2.GET.rooms.Length; i++) {
			SUBGEN2.GET.rooms[i].Init();
			if (CheckTime()) {
				frames++;
				yield return null;
			}
		}

		IEnumerator vnLoop = Visnode.OnStart();
		frames = 0;
		int vnTotal = 0;
		while (vnLoop.MoveNext()) {
			vnTotal++;
			if (CheckTime()) {
				frames++;
				// Inner yields between budget checks are stepped through but not passed on, so
				// only the value at a yield point reaches the caller.
				yield return vnLoop.Current;
			}
		}

		IEnumerator spawnLoop = Spawner.StartSpawn();
		frames = 0;
		int sTotal = 0;
		while (spawnLoop.MoveNext()) {
			sTotal++;
			if (CheckTime()) {
				frames++;
				yield return spawnLoop.Current;
			}
		}
		
		// Players are notified only after rooms, visual nodes and spawning have all finished.
		foreach(var kv in _players.val) {
			kv.Value.PostGenerate();
		}

		_instance._loadScreen.Dispatch(_instance._levelMgr.currentLevel, false, string.Empty);
		yield return null;
		_sw.Stop();
	}
}
