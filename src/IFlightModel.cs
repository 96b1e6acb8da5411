using UnityEngine;

/// <summary>
/// How a body flies from its controls, the same for every ship.
/// </summary>
public interface IFlightModel {
    /// <summary>Speeds the body up along its own axes by thrust, at acceleration a second.</summary>
    void Thrust(Rigidbody body, InputThrust thrust, float acceleration);
    /// <summary>Turns the body about its own axes by the rates, at turnRate degrees a second.</summary>
    void Rotate(Rigidbody body, InputRotate rotate, float turnRate);
}
