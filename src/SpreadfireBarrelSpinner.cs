/*
 * Spins this object about local z at _rate turns per second on the injected clock: 2 gives 720
 * degrees a second.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class SpreadfireBarrelSpinner : View
{
  [SerializeField]
  protected float _rate = 2f;

  [Inject]
  public ITime time
  {
    get;
    set;
  }

  private void Update()
  {
    transform.Rotate(0f, 0f, _rate * time.deltaTime * 360f);
  }
}
