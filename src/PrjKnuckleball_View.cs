/*
 * Gives a rigidbody projectile erratic flight. At start it gets a random spin about its local
 * forward axis and a random pitch and yaw torque kick. Every physics step it is then pushed along
 * its local x axis by a sideways force, chosen at random once at start.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

public class PrjKnuckleball_View : Projectile_View {

    private Vector3 _pushVector;

    [Header("Knuckleball Physics")]
    [SerializeField]
    private float _spinRate = 6, _pushForce = 100, _kickTorque = 15;

    protected override void Start() {
        base.Start();
        _rigidbody.angularVelocity = transform.TransformDirection(new Vector3(0, 0, UnityEngine.Random.Range(-_spinRate, _spinRate)));
        _rigidbody.AddRelativeTorque(UnityEngine.Random.Range(-_kickTorque, _kickTorque), UnityEngine.Random.Range(-_kickTorque, _kickTorque), 0);
        _pushVector = new Vector3(UnityEngine.Random.Range(-_pushForce, _pushForce), 0, 0);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        _rigidbody.AddRelativeForce(_pushVector * time.fixedDeltaTime);
    }
}
