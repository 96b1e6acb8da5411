/*
 * Copies values set in the Unity Inspector into shared setting writers that StrangeIoC injects, so
 * other code reads them through those bindings rather than from this component. In Start, the
 * first AppView becomes the static instance and is kept across scene loads. It then sets up the VR
 * flags and the context parent, and pushes the layer, tag, font, input, AI, projectile speed,
 * status-effect, pickup and biome values into their writers. Any later AppView destroys its own
 * GameObject instead. A listener on the VR manager keeps the VR flag current, and
 * OnApplicationQuit raises the shared quitting flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using strange.extensions.common.api;
using strange.extensions.mediation.impl;

public class AppView : View {

	/// <summary>
	/// Holds the first AppView that ran Start and is never reset here. Unity's overloaded == makes
	/// a destroyed instance compare equal to null, so a later AppView would then take its place.
	/// </summary>
	private static AppView _instance;

	public bool devGui;

	// non vive flag
	public bool _forceVR;

#region Settings / UnityEditor exposed

	// layer masks
	[Header ("Layers")][SerializeField]
	public ProjectileLayers _projectileLayers;
	/// <summary>
	/// These are layer bitmasks set in the Inspector. Each is copied once into its matching writer
	/// in Start, so changing a field afterwards does not reach the writer.
	/// </summary>
	public LayerMask _mapVisLayers;
	public LayerMask _enemyVisLayers;
	public LayerMask _environmentLayers;
	public LayerMask _markerEnvLayers;
	public LayerMask _enemyAvoidLayers;
	public LayerMask _mapCheckLayers;
	/// <summary>
	/// The player and shunt layers are given by name rather than by mask, and the shield and
	/// projectile entries are tag strings; all are passed through unchanged.
	/// </summary>
	public string _playerLayerName;
	public LayerMask _autoaimLayers;
	public string _shuntLayerName;
	public LayerMask _volumetricLayers;
	public string _shieldTag;
	public string _prjTag;

	// BIT FONTS
	[Header ("Bits")]
	public List<Font> uppercaseFonts;

	// INPUT
	public float _targetAngle = 5f;
	public bool _dualSticks;

	// AI
	public float aiRate;

	// DAMAGE 
	[Header ("Projectiles")]
	public float psPSlow = 25f;
	/// <summary>
	/// The P values feed the ProjectileSpeed P_SLOW, P_MED and P_FAST keys and the S values feed
	/// the S_ keys, one writer each.
	/// </summary>
	public float psPMed = 100f;
	public float psPFast = 300f;

	public float psSSlow = 20f;
	public float psSMed = 50f;
	public float psSFast = 100f;

	// these are obsolete
	[Header ("Status FX (not used)")]
	public float pStatElementalDmgScaleMax = 2f;
	/// <summary>
	/// Even under the not-used header, these values are still written into their SDifficulty
	/// writers in Start.
	/// </summary>
	public float pStatElementalDmgScaleMin = 0.5f;
	public float eStatElementalDmgScaleMax = 2f;
	public float eStatElementalDmgScaleMin = 0.5f;

	public float statFxDmgFactorMax = 0.9f;
	public float statFxDmgFactorMin = 0.1f;
	public float statFxPowerMax = 1f;
	public float statFxPowerMin = 5f;

	public float pStatFxUnderdmgThrsh = 0.05f;
	public float pStatFxOverdmgThrsh = 0.33f;
	public float pStatFxUnderdmgScale = 0.5f;
	public float pStatFxOverdmgScale = 2f;
	public float pStatFxProbMax = 0.33f;

	public float eStatFxUnderdmgThrsh = 0.05f;
	public float eStatFxOverdmgThrsh = 0.33f;
	public float eStatFxUnderdmgScale = 0.5f;
	public float eStatFxOverdmgScale = 2f;
	public float eStatFxProbMax = 0.33f;

	// PICKUPS
	[Header ("Pickups")]
	public float ammoDecay = 20f;
	/// <summary>
	/// The decay values go to the SWorld decay keys, not to the pickup writers.
	/// </summary>
	public float naniteDecay = 10f;

	// pickup drop values and prefabs
	public PickupTypeSettings pickupBulletsSettings;
	/// <summary>
	/// Each settings asset is bound under a key from one of several enums (AmmoType, ModuleType,
	/// SPickups or DropPool.DropType), matching the Inject attribute on its writer.
	/// </summary>
	public PickupTypeSettings pickupEnergySettings;
	public PickupTypeSettings pickupEngineSettings;
	public PickupTypeSettings pickupHealthSettings;
	public PickupTypeSettings pickupHullSettings;
	public PickupTypeSettings pickupItemSettings;
	public PickupTypeSettings pickupAdvancedSettings;
	public PickupTypeSettings pickupMissileSettings;
	public PickupTypeSettings pickupDartSettings;
	public PickupTypeSettings pickupNanitesSettings;
	public PickupTypeSettings pickupPlasmaSettings;
	public PickupTypeSettings pickupWepPSettings;
	public PickupTypeSettings pickupWepSSettings;
	public PickupTypeSettings pickupHPShardSettings;

	// Biome colors
	[Header ("Biome Fog")]
	[SerializeField] List<BiomeColor> biomeColors;

#endregion

#region Variables mapped to via injection
	/// <summary>
	/// Each writer here is injected under a named key and filled in Start from the Inspector field
	/// of the same meaning. The unnamed ones, such as the font list and the biome map, are bound by
	/// type alone.
	/// </summary>
	[Inject (GApp.bQUITTING)]
	public ISettingWriter<bool> isQuitting { get; set; }

	[Inject (GApp.tCONTEXT_PARENT)]
	public ISettingWriter<Transform> contextParent { get; set; }

	[Inject (GApp.bVR_PRESENT)]
	public ISettingWriter<bool> vrPresent { get; set; }

	/// <summary>
	/// Receives _forceVR in Start, before vrPresent is computed from it.
	/// </summary>
	[Inject (GApp.bFORCE_VR)]
	public ISettingWriter<bool> forceVR { get; set; }

	// layers
	[Inject (SWorld.PROJECTILE_LAYERS)]
	public ISettingWriter<ProjectileLayers> projectileLayers { get; set; }
	[Inject (SWorld.lMAP_VIS_LAYERS)]
	public ISettingWriter<LayerMask> mapVisLayers { get; set; }
	[Inject (SWorld.lENEMY_VIS_LAYERS)]
	public ISettingWriter<LayerMask> enemyVisLayers { get; set; }
	[Inject (SWorld.lENV_LAYERS)]
	public ISettingWriter<LayerMask> environmentLayers { get; set; }
	[Inject (SWorld.lMARKER_ENV_LAYERS)]
	public ISettingWriter<LayerMask> markerEnvLayers { get; set; }
	[Inject (SWorld.lENEMY_AVOID_LAYERS)]
	public ISettingWriter<LayerMask> enemyAvoidLayers { get; set; }
	[Inject (SWorld.lMAP_CHECK_LAYERS)]
	public ISettingWriter<LayerMask> mapCheckLayers { get; set; }
	[Inject (SWorld.sPLAYER_LAYER)]
	public ISettingWriter<string> playerLayerName { get; set; }
	[Inject (SWorld.lAUTOAIM_LAYERS)]
	public ISettingWriter<LayerMask >	autoaimLayers { get; set; }
	[Inject (SWorld.sSHUNT_LAYER)]
	public ISettingWriter<string> shuntLayerName { get; set; }
	[Inject (SWorld.lVOLUMETRIC_LAYERS)]
	public ISettingWriter<LayerMask> volumetricLayers { get; set; }
	[Inject (SWorld.sSHIELD_TAG)]
	public ISettingWriter<string> shieldTag { get; set; }
	[Inject (SWorld.sPRJ_TAG)]
	public ISettingWriter<string> prjTag { get; set; }

	// Bit Fonts
	[Inject]
	public ISettingWriter<List<Font>> _uppercaseFonts { get; set; }

	// INPUT
	[Inject (SInput.fSMOOTH_TIME)]
	public ISettingWriter<Dictionary<PlayerID,float>> inputSmoothTime { get; set; }
	[Inject (SInput.fTARGET_ANGLE)]
	public ISettingWriter<float> targetAngle { get; set; }

	// AI
	[Inject (SPerf.fAI_RATE)]
	public ISettingWriter<float> _aiRate {get;set;}

	// damage
	[Inject (ProjectileSpeed.P_SLOW)]
	public ISettingWriter<float> _psPSlow { get; set; }

	[Inject (ProjectileSpeed.P_MED)]
	public ISettingWriter<float> _psPMed { get; set; }

	[Inject (ProjectileSpeed.P_FAST)]
	public ISettingWriter<float> _psPFast { get; set; }

	[Inject (ProjectileSpeed.S_SLOW)]
	public ISettingWriter<float> _psSSlow { get; set; }

	[Inject (ProjectileSpeed.S_MED)]
	public ISettingWriter<float> _psSMed { get; set; }

	[Inject (ProjectileSpeed.S_FAST)]
	public ISettingWriter<float> _psSFast { get; set; }

	// STATUS FX

	[Inject (SDifficulty.fP_ELEMENTAL_DMG_SCALE_MAX)]
	public ISettingWriter<float> _pStatElementalDmgScaleMax { get; set; }
	[Inject (SDifficulty.fP_ELEMENTAL_DMG_SCALE_MIN)]
	public ISettingWriter<float> _pStatElementalDmgScaleMin{ get; set; }
	[Inject (SDifficulty.fE_ELEMENTAL_DMG_SCALE_MAX)]
	public ISettingWriter<float> _eStatElementalDmgScaleMax{ get; set; }
	[Inject (SDifficulty.fE_ELEMENTAL_DMG_SCALE_MIN)]
	public ISettingWriter<float> _eStatElementalDmgScaleMin{ get; set; }
	[Inject (SDifficulty.fSTATFX_DMG_FACTOR_MAX)]
	public ISettingWriter<float> _statFxDmgFactorMax{get; set;}
	[Inject (SDifficulty.fSTATFX_DMG_FACTOR_MIN)]
	public ISettingWriter<float> _statFxDmgFactorMin{get; set;}
	[Inject (SDifficulty.fSTATFX_POWER_MAX)]
	public ISettingWriter<float> _statFxPowerMax{get; set;}
	[Inject (SDifficulty.fSTATFX_POWER_MIN)]
	public ISettingWriter<float> _statFxPowerMin{get; set;}

	[Inject (SDifficulty.fP_STATFX_UNDERDMG_THRSH)]
	public ISettingWriter<float> _pStatFxUnderdmgThrsh{get; set;}
	[Inject (SDifficulty.fP_STATFX_OVERDMG_THRSH)]
	public ISettingWriter<float> _pStatFxOverdmgThrsh{ get; set;}
	[Inject (SDifficulty.fP_STATFX_UNDERDMG_SCALE)]
	public ISettingWriter<float> _pStatFxUnderdmgScale{get; set;}
	[Inject (SDifficulty.fP_STATFX_OVERDMG_SCALE)]
	public ISettingWriter<float> _pStatFxOverdmgScale{get; set;}
	[Inject (SDifficulty.fP_STATFX_PROB_MAX)]
	public ISettingWriter<float> _pStatFxProbMax{get; set;}

	[Inject (SDifficulty.fE_STATFX_UNDERDMG_THRSH)]
	public ISettingWriter<float> _eStatFxUnderdmgThrsh{get; set;}
	[Inject (SDifficulty.fE_STATFX_OVERDMG_THRSH)]
	public ISettingWriter<float> _eStatFxOverdmgThrsh{get; set;}
	[Inject (SDifficulty.fE_STATFX_UNDERDMG_SCALE)]
	public ISettingWriter<float> _eStatFxUnderdmgScale{get; set;}
	[Inject (SDifficulty.fE_STATFX_OVERDMG_SCALE)]
	public ISettingWriter<float> _eStatFxOverdmgScale{get; set;}
	[Inject (SDifficulty.fE_STATFX_PROB_MAX)]
	public ISettingWriter<float> _eStatFxProbMax{get; set;}

	// ANTI-CAMPING
	[Inject (SWorld.fAMMO_DECAY)]
	public ISettingWriter<float> _ammoDecay { get; set; }

	[Inject (SWorld.fNANITE_DECAY)]
	public ISettingWriter<float> _naniteDecay { get; set; }

	// pickups
	[Inject (AmmoType.BULLET)]
	public ISettingWriter<PickupTypeSettings> _pickupBulletsSettings { get; set; }

	[Inject (AmmoType.ENERGY)]
	public ISettingWriter<PickupTypeSettings> _pickupEnergySettings { get; set; }

	[Inject (ModuleType.ENGINE)]
	public ISettingWriter<PickupTypeSettings> _pickupEngineSettings { get; set; }

	/// <summary>
	/// Health settings use an SPickups key, while the shard settings further down use
	/// DropPool.DropType.HP.
	/// </summary>
	[Inject (SPickups.HEALTH_SETTINGS)]
	public ISettingWriter<PickupTypeSettings> _pickupHealthSettings { get; set; }

	[Inject (ModuleType.HULL)]
	public ISettingWriter<PickupTypeSettings> _pickupHullSettings { get; set; }

	[Inject (ModuleType.ITEM)]
	public ISettingWriter<PickupTypeSettings> _pickupItemSettings { get; set; }

	[Inject (AmmoType.ADVANCED)]
	public ISettingWriter<PickupTypeSettings> _pickupAdvancedSettings { get; set; }

	[Inject (AmmoType.MISSILE)]
	public ISettingWriter<PickupTypeSettings> _pickupMissileSettings { get; set; }

	[Inject (AmmoType.DART)]
	public ISettingWriter<PickupTypeSettings> _pickupDartSettings { get; set; }

	[Inject (AmmoType.NANITES)]
	public ISettingWriter<PickupTypeSettings> _pickupNanitesSettings { get; set; }

	[Inject (AmmoType.PLASMA)]
	public ISettingWriter<PickupTypeSettings> _pickupPlasmaSettings { get; set; }

	[Inject (ModuleType.PRIMARY)]
	public ISettingWriter<PickupTypeSettings> _pickupWepPSettings { get; set; }

	[Inject (ModuleType.SECONDARY)]
	public ISettingWriter<PickupTypeSettings> _pickupWepSSettings { get; set; }

	[Inject (DropPool.DropType.HP)]
	public ISettingWriter<PickupTypeSettings> _pickupHPShardSettings { get; set; }

	// Biome colors
	[Inject]
	public ISettingWriter<Dictionary<Biome,Color>> _biomeColors { get; set; }
#endregion

	/// <summary>
	/// Supplies vrActive for the starting VR flag and the onVrActivate event that keeps vrPresent
	/// current.
	/// </summary>
	[Inject]
	public IVRManager vrManager { get; set; }

	/// <summary>
	/// Runs the full setup only for the first AppView. The writes below need every writer used here
	/// to be injected already; otherwise the first null one throws and the assignments after it
	/// never run.
	/// </summary>
	protected override void Start ()
	{
		if (_instance == null) {
			_instance = this;
			// base.Start runs only for the kept instance; a duplicate never calls it before being
			// destroyed.
			base.Start ();

			// don't destroy between scene loads
			DontDestroyOnLoad (gameObject);

			// VR setup

			forceVR.val = _forceVR;
			// With _forceVR set, the flag starts true even without a headset: vrActive false and
			// forceVR true gives true.
			vrPresent.val = vrManager.vrActive || forceVR.val;
			// listen for vrActive change
			vrManager.onVrActivate.AddListener(delegate(bool stereo) {
				// Later changes take the event's value directly, so a false here clears vrPresent
				// even when forceVR is on.
				vrPresent.val = stereo;
			});

			// assign context parent (game manager "main" script)
			strange.extensions.context.impl.ContextView contextView = GetComponentInParent<strange.extensions.context.impl.ContextView> ();
			// GetComponentInParent also checks this GameObject itself. If no ContextView is found,
			// the exception leaves _instance set and DontDestroyOnLoad applied, but every setting
			// below stays unwritten.
			Transform parent = contextView != null ? contextView.transform : null;
			if (parent == null) {
				throw new MissingReferenceException ("AppView must be parented to ContextView!");
			}

			contextParent.val = parent;

			// start by setting it to false
			isQuitting.val = false;
			// registered easily, assigned by Unity editor
			// layers
			projectileLayers.val = _projectileLayers;
			mapVisLayers.val = _mapVisLayers;
			mapCheckLayers.val = _mapCheckLayers;
			enemyVisLayers.val = _enemyVisLayers;
			enemyAvoidLayers.val = _enemyAvoidLayers;
			environmentLayers.val = _environmentLayers;
			markerEnvLayers.val = _markerEnvLayers;
			playerLayerName.val = _playerLayerName;
			autoaimLayers.val = _autoaimLayers;
			shuntLayerName.val = _shuntLayerName;
			volumetricLayers.val = _volumetricLayers;
			shieldTag.val = _shieldTag;
			prjTag.val = _prjTag;
			// bit font
			_uppercaseFonts.val = uppercaseFonts;
			// input
			targetAngle.val = _targetAngle;
			// ai
			_aiRate.val = aiRate;
			// damage
			_psPSlow.val = psPSlow;
			_psPMed.val = psPMed;
			_psPFast.val = psPFast;
			_psSSlow.val = psSSlow;
			_psSMed.val = psSMed;
			_psSFast.val = psSFast;
			// status fx
			_pStatElementalDmgScaleMax.val = pStatElementalDmgScaleMax;
			_pStatElementalDmgScaleMin.val = pStatElementalDmgScaleMin;
			_eStatElementalDmgScaleMax.val = eStatElementalDmgScaleMax;
			_eStatElementalDmgScaleMin.val = eStatElementalDmgScaleMin;
			_statFxDmgFactorMax.val = statFxDmgFactorMax;
			_statFxDmgFactorMin.val = statFxDmgFactorMin;
			_statFxPowerMax.val = statFxPowerMax;
			_statFxPowerMin.val = statFxPowerMin;
			_pStatFxOverdmgThrsh.val = pStatFxOverdmgThrsh;
			_pStatFxOverdmgScale.val = pStatFxOverdmgScale;
			_pStatFxUnderdmgThrsh.val = pStatFxUnderdmgThrsh;
			_pStatFxUnderdmgScale.val = pStatFxUnderdmgScale;
			_pStatFxProbMax.val = pStatFxProbMax;
			_eStatFxOverdmgThrsh.val = eStatFxOverdmgThrsh;
			_eStatFxOverdmgScale.val = eStatFxOverdmgScale;
			_eStatFxUnderdmgThrsh.val = eStatFxUnderdmgThrsh;
			_eStatFxUnderdmgScale.val = eStatFxUnderdmgScale;
			_eStatFxProbMax.val = eStatFxProbMax;
			// anti-camping
			_naniteDecay.val = naniteDecay;
			_ammoDecay.val = ammoDecay;
			// pickups
			_pickupBulletsSettings.val = pickupBulletsSettings;
			_pickupEnergySettings.val = pickupEnergySettings;
			_pickupEngineSettings.val = pickupEngineSettings;
			_pickupHealthSettings.val = pickupHealthSettings;
			_pickupHullSettings.val = pickupHullSettings;
			_pickupItemSettings.val = pickupItemSettings;
			_pickupAdvancedSettings.val = pickupAdvancedSettings;
			_pickupMissileSettings.val = pickupMissileSettings;
			_pickupDartSettings.val = pickupDartSettings;
			_pickupNanitesSettings.val = pickupNanitesSettings;
			_pickupPlasmaSettings.val = pickupPlasmaSettings;
			_pickupWepPSettings.val = pickupWepPSettings;
			_pickupWepSSettings.val = pickupWepSSettings;
			_pickupHPShardSettings.val = pickupHPShardSettings;
			// biome colors
			Dictionary<Biome,Color> colors = new Dictionary<Biome, Color> ();
			// Dictionary.Add throws on a repeated biome. For example, two entries with the same
			// biome fail at the second Add, and _biomeColors is then never assigned.
			foreach (BiomeColor color in biomeColors) {
				colors.Add (color.biome, color.color);
			}
			// A new dictionary is built on each run, so the writer holds a map that is separate
			// from the Inspector list.
			_biomeColors.val = colors;
		} else {
			// Destroy takes effect at the end of the frame, so the duplicate still runs the rest
			// of this method; the final check below keeps it from touching the quitting flag.
			Destroy (gameObject);
		}

		// Only the first instance resets the shared quitting flag; a duplicate leaves it as it is.
		if (_instance == this) isQuitting.val = false;
	}

	private void OnApplicationQuit(){
		// The null check covers a property that injection never filled. Any AppView still alive at
		// quit sets the shared flag.
		if (isQuitting != null) isQuitting.val = true;
	}

#region Private Structs
	/// <summary>
	/// Serializable so Unity can show and save the biomeColors list in the Inspector; Start turns
	/// that list into the dictionary the writer holds.
	/// </summary>
	[Serializable]
	struct BiomeColor{
		public Biome biome;
		public Color color;
	}
#endregion

}
