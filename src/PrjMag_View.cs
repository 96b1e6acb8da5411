/*
 * Homes only while the target is visible, steering toward the target itself rather than a crumb
 * and adding a pull force proportional to the remaining offset.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class PrjMag_View : Projectile_View {

    [Header("Mag")]
    [SerializeField]
    private float _magForce = 100;
    [Inject]
    public IAutoAimer _aa { get; set; }
    
    protected override void Home(Vector3 target, Vector3 crumb, bool visible, float dT) {
        if(visible) {
            base.Home(target, target, visible, dT);
            _rigidbody.AddForce((target - transform.position) * _magForce * dT);
        }
    }
}
