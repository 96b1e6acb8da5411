/*
 * Shows one module in detail with its coloured name, flavour text, icon, a mesh copy and one stat
 * row per factor. Setting `module` needs `chassisModel` first and throws otherwise. It then calls
 * `Clean` to drop the previous mesh and hide every stat row before rebuilding. Stat rows come from
 * a pool that `Awake` fills with four hidden rows. `GetPooledStat` hands rows out and grows the
 * pool when all are in use. The name's rarity tag comes from the average of the module's factors.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshShaderReplacer))]
public class ItemViewer : MonoBehaviour {
	[SerializeField]
	private LangText _name;
	
	[SerializeField]
	private LangText _flavour;
	
	[SerializeField]
	private Transform _hullParent;
	
	[SerializeField]
	private Transform _engParent;

	[SerializeField]
	private Transform _primParent;
	
	[SerializeField]
	private Transform _secParent;
	
	[SerializeField]
	private GameObject _mesh;

	[SerializeField]
	private HUDElement _statPrefab;

	[SerializeField]
	private LangText _icon;

	MeshShaderReplacer _replacer;
	MeshShaderReplacer replacer {
		get {
			if (_replacer == null) {
				_replacer = GetComponent<MeshShaderReplacer>();
			}
			return _replacer;
		}
	}

	/// <summary>
	/// Must be assigned before `module` is set; it is copied onto each module shown.
	/// </summary>
	public IChassis_Model chassisModel; // internal param for module mediators

	IModule_Mediator _module;
	public IModule_Mediator module {
		get {
			return _module;
		}
		set {
			_module = value;
			// Setting null only stores it; the previous mesh, texts and rows stay on screen.
			if (value != null) {
				if (chassisModel == null) {
					throw new UnassignedReferenceException(
						"Chassis Model must be assigned for ItemViewer " +
						name +
						" before module is set"
					);
				}
				_module.chassisModel = chassisModel;

				Clean();
				if (_flavour) {
					_flavour.Set (_module.moduleInfo);
				}
				if (_icon) {
					_icon.Set(module.moduleIcon);
				}
				// select proper mount
				Transform tr = null;
				// Types with no case, or whose mount is unassigned, get no mesh.
				switch (value.moduleType) {
				case ModuleType.HULL:
					if (_hullParent) { tr = _hullParent; }
					break;
				case ModuleType.ENGINE:
					if (_engParent) { tr = _engParent; }
					break;
				case ModuleType.PRIMARY:
					if (_primParent) { tr = _primParent; }
					break;
				case ModuleType.SECONDARY:
					if (_secParent) { tr = _secParent; }
					break;
				default:
					break;
				}

				// add mesh
				if (tr) {
					_mesh = Instantiate(_module.mesh);
					// Passing true also finds inactive shrouds, which are switched on for the
					// viewer copy.
					foreach (HullShroud hs in _mesh.GetComponentsInChildren<HullShroud>(true)) {
						hs.gameObject.SetActive(true);
					}
					_mesh.transform.SetParent(tr, false);
					_mesh.SetActive(true);
					replacer.ReplaceShaders(_mesh.GetComponentsInChildren<MeshRenderer>());
				}

				// Each factor gets one pooled stat row; a fifth factor adds a row to the four.
				List<FactorInfo> fs = value.factorInfos;
				if (fs.Count > 0) {
					float total = 0.0f;
					int i = 0;
					foreach (FactorInfo fi in fs) {
						HUDElement stat = GetPooledStat(i);

						// The factor is scaled by ten and rounded to choose a tag. For example,
						// 0.26 gives 3 (stat_plus_3), -0.14 gives -1 (stat_minus_1) and 0.04 gives
						// 0 (stat_0).
						float t = Mathf.Round(fi.factor*10);
						// The unrounded factor is added, so the name's rarity comes from the raw
						// average.
						total += fi.factor;

						if (t == 0) {
							stat.note = "<stat_0><quad class=\"stat_0\"></stat_0>";
							// The value shown is the factor's val rounded to a whole number.
							stat.tVal = string.Format("<stat_0>{0}</stat_0>", Mathf.Round(fi.val).ToString());
							stat.SetLabel(
								LangObjs.FACTORS,
								Tools.ToString(fi.factorType), 
								fmt: "<stat_0>{0}</stat_0>"
							);
							
						} else if (t > 0) {
							stat.note = string.Format("<stat_plus_{0}><quad class=\"stat_plus_{0}\"></stat_plus_{0}>", t.ToString());
							stat.tVal = string.Format("<stat_plus_{0}>{1}</stat_plus_{0}>", t.ToString(), Mathf.Round(fi.val).ToString());
							
							string open = string.Format("<stat_plus_{0}>", t.ToString());
							string close = string.Format("</stat_plus_{0}>", t.ToString());
							string fmt = open + "{0}" + close;
							
							stat.SetLabel(
								LangObjs.FACTORS,
								Tools.ToString(fi.factorType), 
								fmt: fmt
							);
							
						} else {
							stat.note = string.Format("<stat_minus_{0}><quad class=\"stat_minus_{0}\"></stat_minus_{0}>", Mathf.Abs(t).ToString());
							stat.tVal = string.Format("<stat_minus_{0}>{1}</stat_minus_{0}>", Mathf.Abs(t).ToString(), Mathf.Round(fi.val).ToString());
							
							string open = string.Format("<stat_minus_{0}>", Mathf.Abs(t).ToString());
							string close = string.Format("</stat_minus_{0}>", Mathf.Abs(t).ToString());
							string fmt = open + "{0}" + close;
							
							stat.SetLabel(
								LangObjs.FACTORS,
								Tools.ToString(fi.factorType), 
								fmt: fmt
							);
						}
						
						++i;
					}
					// Factors 0.3 and 0.1 average to 0.2, which becomes 2 and selects
					// rarity_plus_2.
					total /= fs.Count;
					total = Mathf.Round(total * 10);
					
					string nameFmt = string.Empty;
					if (total == 0) {
						nameFmt = "<rarity_0>{0}</rarity_0>";
					} else if (total > 0) {
						// "{0}" is passed as an argument so a literal {0} placeholder survives,
						// for example "<rarity_plus_2>{0}</rarity_plus_2>", for _name.Set to fill.
						nameFmt = string.Format("<rarity_plus_{1}>{0}</rarity_plus_{1}>", "{0}", total);
					} else {
						nameFmt = string.Format("<rarity_minus_{1}>{0}</rarity_minus_{1}>", "{0}", Mathf.Abs(total));
					}
					
					_name.Set(
						LangObjs.COMP_MODULENAMEFULL.obj,
						LangObjs.COMP_MODULENAMEFULL.key,
						new string[] {
							_module.moduleName.ToString(),
							_module.moduleNameModifier.ToString ()
						},
						nameFmt
					);
				} else {
					// A module without factors uses the MENU_MISC object with the same key and an
					// untagged format.
					_name.Set(
						LangObjs.MENU_MISC,
						LangObjs.COMP_MODULENAMEFULL.key,
						new string[] {
							_module.moduleName.ToString(),
							_module.moduleNameModifier.ToString ()
						},
						"{0}"
					);
				}
			}
		}
	}

	/// <summary>
	/// Sets the layer on t and, by recursion, on every descendant.
	/// </summary>
	void SetChildLayers (Transform t, int layer) {
		t.gameObject.layer = layer;
		foreach (Transform tr in t) {
			tr.gameObject.layer = layer;
			SetChildLayers (tr, layer);
		}
	}
	
	[SerializeField]
	private GameObject _statsList;


	/// <summary>
	/// Parallel to _statCacheState by index; true there means the row is in use for the current
	/// module.
	/// </summary>
	List<HUDElement> _statCache = new List<HUDElement>();
	List<bool> _statCacheState = new List<bool>();
	
	/// <summary>
	/// Looks for a free row from index onward, then wraps to the start; a new row when all are
	/// taken.
	/// </summary>
	HUDElement GetPooledStat(int index) {
		for (int i = index; i < _statCache.Count; i++) {
			if (!_statCacheState[i]) {
				_statCache[i].Toggle(true);
				_statCacheState[i] = true;
				return _statCache[i];
			}
		}
		// Indices before the start are searched second. With a freshly cleaned pool, factor i gets
		// row i.
		for (int i = 0; i < index; i++) {
			if (!_statCacheState[i]) {
				_statCache[i].Toggle(true);
				_statCacheState[i] = true;
				return _statCache[i];
			}
		}
		// All taken: one more row joins the pool.
		HUDElement stat = Instantiate(_statPrefab);
		stat.transform.SetParent(_statsList.transform, false);
		stat.Toggle(true);
		_statCache.Add(stat);
		_statCacheState.Add(true);
		return stat;
	}
	
	/// <summary>
	/// Four stat rows are built once and reused, so changing modules spawns no new rows unless a
	/// module has more factors.
	/// </summary>
	void Awake () {
		for (int i = 0; i < 4; i++) {
			HUDElement stat = Instantiate(_statPrefab);
			stat.transform.SetParent(_statsList.transform, false);
			stat.Toggle (false);
			_statCache.Add (stat);
			_statCacheState.Add(false);
		}
	}

	public void Clean () {
		if (_mesh) {
			// Destroy takes effect later in the frame, so the renderers below can still be reached
			// for material cleanup.
			Destroy(_mesh);
			replacer.CleanupMaterials(_mesh.GetComponentsInChildren<MeshRenderer>());
		}
		
		// Every row, including any added beyond the first four, is hidden and marked free.
		for (int i = 0; i < _statCache.Count; i++) {
			_statCache[i].Toggle(false);
			_statCacheState[i] = false;
		}
	}
}
