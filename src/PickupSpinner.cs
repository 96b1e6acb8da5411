/*
 * Spins its object continuously about a random world axis at a random rate chosen in Awake.
 */
using UnityEngine;

public class PickupSpinner : strange.extensions.mediation.impl.View {

	[SerializeField] private float	_maxRotRate = 0.13f;
	[SerializeField] private float	_minRotRate = 0.07f;
	private float					_rotRate;
	private Vector3					_axis;


	/* Injected
	 * */
	[Inject] public ITime	time { get; set; }

	public Vector3 axis
	{
		get
		{
			return _axis;
		}
		set
		{
			_axis = transform.TransformDirection(value.normalized);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Rates are turns per second converted to degrees, e.g. 0.1 gives 36 degrees per second.
		_rotRate = Random.Range(_minRotRate, _maxRotRate)*360;
		_axis = new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f)).normalized;
	}

	void Update()
	{
		transform.Rotate(_rotRate * time.deltaTime *_axis, Space.World);
	}
}
