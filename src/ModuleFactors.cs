/*
 * Holds a serialized list of FactorInfo, editable in the Inspector and replaceable as a whole
 * through factorInfos.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleFactors : MonoBehaviour, IModuleFactors {
    [SerializeField] List<FactorInfo> _factorInfos = new List<FactorInfo>();

    public List<FactorInfo> factorInfos {
        get { return _factorInfos; }
        set { _factorInfos = value; }
    }
}
