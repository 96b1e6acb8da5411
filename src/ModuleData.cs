using UnityEngine;

/// <summary>
/// A module to add: its manager key, its type, the factors object it keeps (or null), whether to
/// equip it at once and into which slot (-1 for the first free one).
/// </summary>
public class ModuleData {
    public string name;
    public ModuleType mT;
    public GameObject factors;
    public bool equip;
    public int slot;
}
