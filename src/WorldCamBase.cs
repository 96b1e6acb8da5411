/*
 * Finds the cameras on this object, cached after first use. After injection, it registers each
 * with the nearest ICameraController found through the parents; if none is found, nothing is
 * registered.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class WorldCamBase : View
{
	private Camera[] _cams;
	protected Camera[] cams
	{
    get {
      if (_cams == null) {
        _cams = GetComponents<Camera>();
      }
      return _cams;
    }
	}

  [PostConstruct]
  public void Init() {
    ICameraController icc = Ext_MB_GetInterface.GetInterfaceInParent<ICameraController>(this.gameObject);
    if (icc != null) {
      foreach (var cam in cams) {
        icc.RegisterCamera(cam);
      }
    }
  }
}
