/*
 * Spins its object about its own up axis using the injected frame time.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class ItemViewSpinner : View {
	[Inject]
	public ITime time {
		get; set;
	}

	public float _rotRate = 0.1f;

	protected override void Awake () {
		base.Awake();
		// Turns per second become degrees per second, so 0.1 gives 36. This runs once, in Awake.
		_rotRate *= 360.0f;
	}

	void Update () {
		transform.Rotate(_rotRate * time.deltaTime * Vector3.up, Space.Self);
	}
}
