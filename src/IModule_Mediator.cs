using System.Collections.Generic;
using UnityEngine;

public interface IModule_Mediator {
    LangKeyData moduleName { get; }
    ModuleType moduleType { get; }
    LangKeyData moduleInfo { get; }
    LangKeyData moduleIcon { get; }
    /// <summary>The name's modifier, from its strongest factor.</summary>
    LangKeyData moduleNameModifier { get; }
    /// <summary>The slot it is equipped in, -1 when only carried.</summary>
    int currentSlot { get; set; }
    /// <summary>The chassis its stats are shown for.</summary>
    IChassis_Model chassisModel { get; set; }
    /// <summary>The inventory that holds it, if any.</summary>
    IInventory inventory { get; set; }
    GameObject mesh { get; }
    List<FactorInfo> factorInfos { get; }
    Transform transform { get; }
}
