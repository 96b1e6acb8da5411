using UnityEngine;

/// <summary>
/// Shows meshes with its own shader (as on the HUD): their materials become copies using it, which
/// CleanupMaterials destroys.
/// </summary>
public class MeshShaderReplacer : MonoBehaviour {
	[SerializeField] Shader _shader;

	public void ReplaceShaders(MeshRenderer[] renderers) {
		foreach (MeshRenderer r in renderers) {
			foreach (Material m in r.materials) {
				m.shader = _shader;
			}
		}
	}

	public void CleanupMaterials(MeshRenderer[] renderers) {
		foreach (MeshRenderer r in renderers) {
			foreach (Material m in r.materials) {
				Destroy(m);
			}
		}
	}
}
