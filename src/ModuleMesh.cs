using UnityEngine;

/// <summary>
/// Marks the object of a module that holds its mesh.
/// </summary>
public class ModuleMesh : MonoBehaviour {
}
