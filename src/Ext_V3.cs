using UnityEngine;

/// <summary>
/// Vector3 helpers that work per component.
/// </summary>
public static class Ext_V3 {
    /// <summary>
    /// Mathf.SmoothDampAngle on each of x, y and z, as for Euler angles.
    /// </summary>
    public static Vector3 SmoothDampAngle(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
        float vx = currentVelocity.x, vy = currentVelocity.y, vz = currentVelocity.z;
        Vector3 result = new Vector3(
            Mathf.SmoothDampAngle(current.x, target.x, ref vx, smoothTime, maxSpeed, deltaTime),
            Mathf.SmoothDampAngle(current.y, target.y, ref vy, smoothTime, maxSpeed, deltaTime),
            Mathf.SmoothDampAngle(current.z, target.z, ref vz, smoothTime, maxSpeed, deltaTime)
        );
        currentVelocity = new Vector3(vx, vy, vz);
        return result;
    }

    /// <summary>
    /// a divided by b, component by component.
    /// </summary>
    public static Vector3 Div(this Vector3 a, Vector3 b) {
        return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
