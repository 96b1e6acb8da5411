/*
 * Holds a perk's inspector data, and in Apply writes it into a chassis mediator: each module
 * factor, each world factor, each ammo-regen change and one health-regen change, then PostApply.
 * The mediator is kept for subclasses, which can override PostApply and the projectile hooks; here
 * the hooks return the list unchanged and the flags report false. Text keys come from the object
 * name with the clone suffix removed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;

public class Perk : View, IPerk
{
  /// <summary>
  /// Cached ID, filled from the object name on first read.
  /// </summary>
  private string _perkID;
  [SerializeField]
  private int _maxCopies;
  [SerializeField]
  private bool _visible = true;
  [SerializeField]
  private bool _mini;
  [SerializeField]
  private bool _basic;
  [SerializeField]
  private List<ModuleFactorData> moduleFactors = new List<ModuleFactorData>();
  [SerializeField]
  private List<WorldFactorData> worldFactors = new List<WorldFactorData>();
  [SerializeField]
  private List<AmmoRegenMod> ammoRegenMods = new List<AmmoRegenMod>();
  [SerializeField]
  private float hpRegenLimitFracAdd;
  [SerializeField]
  private float hpRegenDelayAdd;
  /// <summary>
  /// Passed to the chassis as they stand; the defaults are 0, 0 and a rate factor of 1.
  /// </summary>
  [SerializeField]
  private float hpRegenRateFactor = 1f;

  private LangKeyData _perkName;
  private LangKeyData _perkInfo;

  [Inject]
  public IWorldFactorMgr _wfMgr
  {
    get;
    set;
  }

  public string kPerkName { get { return LangObjs.KEY_NAME; } }
  public string kPerkInfo { get { return LangObjs.KEY_SHORTINFO; } }
  /// <summary>
  /// Strips the suffix Unity gives instantiated copies, so a copy named Shield(Clone) reports
  /// Shield, like its prefab.
  /// </summary>
  public string perkID {
    get {
      if (_perkID == null || _perkID == string.Empty) {
        _perkID = name.Replace("(Clone)", string.Empty);
      }
      return _perkID;
    }
  }

  public string kObjName {
    get {
      return perkID;
    }
  }

  /// <summary>
  /// Built once from the ID and the name key; perkInfo below does the same with the short-info key.
  /// </summary>
  public LangKeyData perkName {
    get {
      if (_perkName == null) {
        _perkName = new LangKeyData(kObjName, kPerkName);
      }
      return _perkName;
    }
  }

  public int maxCopies {
    get {
      return _maxCopies;
    }
  }
  
  public bool visible {
    get {
      return _visible;
    }
  }

  public bool mini {
    get {
      return _mini;
    }
  }

  public bool basic {
    get { return _basic; }
  }

  public LangKeyData perkInfo {
    get {
      if (_perkInfo == null)
      {
        _perkInfo = new LangKeyData(kObjName, kPerkInfo);
      }
      return _perkInfo;
    }
  }

  /// <summary>
  /// Both flags report false here, matching the pass-through ModifyPrj methods below.
  /// </summary>
  virtual public bool modifyPrjFire {
    get {
      return false;
    }
  }

  virtual public bool modifyPrjHit {
    get {
      return false;
    }
  }

  protected IChassis_Mediator chassis { get; private set; }

  virtual public List<Projectile_View> ModifyPrjFire(List<Projectile_View> prj, ProjectileData data, float dT) {
    return prj;
  }

  virtual public List<Projectile_View> ModifyPrjHit(List<Projectile_View> prj, ProjectileData data, float dT) {
    return prj;
  }

  /// <summary>
  /// The order is module factors, world factors, ammo regen, health regen, then PostApply, so an
  /// override sees every base change already made.
  /// </summary>
  public void Apply(IChassis_Mediator med) {
    chassis = med;
    foreach (ModuleFactorData mf in moduleFactors) {
      chassis.SetFactor(mf.type, mf.val, -1f);
    }

    foreach (WorldFactorData wf in worldFactors) {
      chassis.SetFactor(wf.type, wf.val, wf.add, -1f);
    }

    foreach (AmmoRegenMod mr in ammoRegenMods){
      // AmmoType.NUM works as a wildcard here and sends the change to all ammo types.
      if (mr.ammoType == AmmoType.NUM)
      {
        chassis.ModAllAmmoRegen(mr.delayAdd, mr.rateFactor, mr.limitFracAdd);
      }
      else
      {
        chassis.ModAmmoRegen(mr.ammoType, mr.delayAdd, mr.rateFactor, mr.limitFracAdd);
      }
    }

    chassis.ModHealthRegen(this.hpRegenDelayAdd, this.hpRegenRateFactor, this.hpRegenLimitFracAdd);

    PostApply(med);
  }

  protected virtual void PostApply(IChassis_Mediator med) {
    
  }

  /// <summary>
  /// Explicit interface member exposing this component's GameObject.
  /// </summary>
  GameObject IPerk.gameObject {
    get { return this.gameObject; }
  }

  [Serializable]
  private struct ModuleFactorData {
    public ModuleFactor type;
    public float val;
  }

  [Serializable]
  private struct WorldFactorData {
    public WorldFactor type;
    public float val;
    public bool add;
  }

  [Serializable]
  private struct AmmoRegenMod {
    public AmmoType ammoType;
    public float limitFracAdd;
    public float delayAdd;
    public float rateFactor;
  }

  [Serializable]
  private struct DamageFactorData {
    public DamageType type;
    public float val;
  }
}
