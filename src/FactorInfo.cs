using System;

/// <summary>
/// One factor of a module: the stat, its change as a fraction (0.3 for +30%) and the stat's value.
/// </summary>
[Serializable]
public class FactorInfo {
    public ModuleFactor factorType;
    public float factor;
    public float val;
}
