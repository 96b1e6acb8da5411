/*
 * Spinning container whose mount falls back to its own transform when no mount is assigned.
 */
using UnityEngine;

public class PickupContainer : PickupSpinner
{

	[SerializeField] private Transform	_mount;

	public Transform mount
	{
		get
		{
			if (_mount != null)
			{
				return _mount;
			}
			return transform;
		}
	}
}
