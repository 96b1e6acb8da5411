using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Base of the module mediators. A module's language entries are under its manager key (its name
/// without "(Clone)"); its icon is its type's. While it is active on a chassis (a child of the ship,
/// as the prefab holds it or equipped from the inventory) it listens to that chassis' input: a
/// mob's AI input, or its player's.
/// </summary>
public abstract class Module_Mediator : Mediator, IModule_Mediator {
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }

    private IInputReader _input;
    private bool _started;

    private string key { get { return name.Replace("(Clone)", string.Empty); } }

    public LangKeyData moduleName { get { return new LangKeyData(key, LangObjs.KEY_NAME); } }
    public LangKeyData moduleInfo { get { return new LangKeyData(key, LangObjs.KEY_SHORTINFO); } }
    public LangKeyData moduleIcon { get { return new LangKeyData(LangObjs.ICONS_MODULES, Tools.ToString(moduleType)); } }
    public ModuleType moduleType { get { return GetComponent<Module_View>().moduleType; } }
    public int currentSlot { get; set; } = -1;
    public IChassis_Model chassisModel { get; set; }
    public IInventory inventory { get; set; }
    public GameObject mesh { get { return GetComponentInChildren<ModuleMesh>(true).gameObject; } }

    public List<FactorInfo> factorInfos {
        get {
            IModuleFactors factors = gameObject.GetInterfaceInChildren<IModuleFactors>(true);
            return factors != null ? factors.factorInfos : new List<FactorInfo>();
        }
    }

    /// <summary>
    /// A stat of the module as its factors of that kind and its chassis' scale it: 10 with a factor
    /// of 0.3 and a chassis factor of 0.5 gives 19.5.
    /// </summary>
    public float Factored(ModuleFactor type, float val) {
        foreach (FactorInfo fi in factorInfos)
            if (fi.factorType == type)
                val *= 1f + fi.factor;
        float f;
        return chassisModel != null && chassisModel.factors.TryGetValue(type, out f) ? val * (1f + f) : val;
    }

    /// <summary>
    /// The modifier entry of the factor furthest from 0; an empty key without factors.
    /// </summary>
    public LangKeyData moduleNameModifier {
        get {
            FactorInfo strongest = null;
            foreach (FactorInfo fi in factorInfos)
                if (strongest == null || Mathf.Abs(fi.factor) > Mathf.Abs(strongest.factor))
                    strongest = fi;
            return new LangKeyData(LangObjs.FACTORS, strongest == null ? string.Empty
                : string.Format(LangObjs.SUBKEY_FMT, Tools.ToString(strongest.factorType), LangObjs.KEY_MODIFIER));
        }
    }

    /// <summary>The mob it is on, if any.</summary>
    protected AIChassis_Mediator mob { get { return GetComponentInParent<AIChassis_Mediator>(); } }
    /// <summary>The player it is on, if any.</summary>
    protected Player_Mediator player { get { return GetComponentInParent<Player_Mediator>(); } }
    /// <summary>The body of its chassis.</summary>
    protected Rigidbody body { get { return GetComponentInParent<Rigidbody>(); } }

    // A player's ID is set once its ship is made, so the input is looked up from the first frame on.
    // A module that its ship's prefab holds gets its player's model here, as an added one does in AddModule.
    private void Start() {
        _started = true;
        if (chassisModel == null && player != null) {
            chassisModel = player.model;
        }
        OnEnable();
    }

    private void OnEnable() {
        if (!_started) {
            return;
        }
        _input = mob != null ? mob.input : player != null ? injectionBinder.GetInstance<IInputReader>(player.playerID) : null;
        if (_input != null) {
            Listen(_input, true);
        }
    }

    private void OnDisable() {
        if (_input != null) {
            Listen(_input, false);
            _input = null;
        }
    }

    /// <summary>Starts (on) or stops listening to the chassis' input.</summary>
    protected virtual void Listen(IInputReader input, bool on) {
    }
}
