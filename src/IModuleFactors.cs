using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A module's rolled factors, on an object of the module.
/// </summary>
public interface IModuleFactors {
    GameObject gameObject { get; }
    List<FactorInfo> factorInfos { get; set; }
}
