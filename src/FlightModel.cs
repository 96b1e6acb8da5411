/*
 * Thrust turns the local thrust into world space and adds it to velocity scaled by acceleration
 * times dT; Rotate composes the Euler turn in the body's own frame, directly on the transform.
 */
using UnityEngine;

public class FlightModel : IFlightModel {
    public void Thrust(Rigidbody body, InputThrust thrust, float acceleration) {
        body.velocity += body.transform.TransformDirection(new Vector3(thrust.x, thrust.y, thrust.z)) * (acceleration * thrust.dT);
    }

    public void Rotate(Rigidbody body, InputRotate rotate, float turnRate) {
        body.transform.rotation *= Quaternion.Euler(new Vector3(rotate.pitch, rotate.yaw, rotate.roll) * (turnRate * rotate.dT));
    }
}
