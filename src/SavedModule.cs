using System.Collections.Generic;

/// <summary>
/// A module of a saved ship: its manager key, the slot it is equipped in (-1 when only carried)
/// and its rolled factors.
/// </summary>
public class SavedModule {
    public string name;
    public int slot;
    public List<FactorInfo> factors;
}
