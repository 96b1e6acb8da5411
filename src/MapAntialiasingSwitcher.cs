/*
 * Picks between paired VR and non-VR antialiasing effects on this object at start. The pairs are
 * matched by index, and a mismatch in their counts throws.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using strange.extensions.mediation.impl;

public class MapAntialiasingSwitcher : View {
	[Inject] public IVRManager _vrMgr { get; set; }

	protected override void Start() {
		base.Start();

		var vrEffects = GetComponents<PostProcessingBehaviour>();
		var monoEffects = GetComponents<Antialiasing>();
		if (vrEffects.Length != monoEffects.Length) {
			throw new MissingComponentException(name + " has " + vrEffects.Length + " VR AA effects and " + monoEffects.Length + " mono AA effects. Must match!");
		}

		for (int i = 0; i < vrEffects.Length; i++) {
			// A pair counts as on if either effect was on, and only the one matching the VR state
			// stays enabled.
			bool enabled = vrEffects[i].enabled || monoEffects[i].enabled;
			vrEffects[i].enabled = enabled && _vrMgr.vrActive;
			monoEffects[i].enabled = enabled && !_vrMgr.vrActive;
		}
	}
}
