/*
 * Turns the agent's weapon mesh to face a point read from the blackboard. Tick stores the target,
 * a smoothing multiplier and an axis selector in fields; a single coroutine started by the first
 * Init reads them every frame until the agent has destructed and eases each local Euler angle
 * toward the look rotation. Nothing rotates until the first Tick sets rotate, and the last target
 * stays in effect after ticks stop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RotateGunToTarget : AgentAction, IActionClass
{
    private const float ROTATE_SMOOTH_TIME = 0.25f;
    private const float ROTATE_MAX_SPEED = Single.MaxValue;

    private Boolean startedRotateLoop;

    private Boolean rotate;
    private Vector3 rotateTarget;
    /// <summary>
    /// Per-axis velocities carried between frames by SmoothDampAngle.
    /// </summary>
    private float rotateXVelocity;
    private float rotateYVelocity;
    private float rotateZVelocity;
    private float rotateAxis;
    private Single rotateTimeMultiplier = 1f;

    public bool OnForward(Tree sender)
    {
        return true;
    }

    public BehaveResult Init(Tree sender)
    {
        if (!startedRotateLoop)
        {
            startedRotateLoop = true;
            Coroutiner.StartCoroutine(RotateLoop());
        }

        return BehaveResult.Success;
    }

    public BehaveResult Tick(Tree sender)
    {
        // The string parameter is "key" or "key,multiplier" and the key must hold a Vector3; e.g.
        // "aim,2" doubles the 0.25 s smoothing time to 0.5 s, and "aim,0" snaps.
        String[] param = sender.ActiveStringParameter.Split(',');
        rotateTarget = (Vector3)blackboard.Fetch(param[0]);
        rotateTimeMultiplier = param.Length > 1 ? Single.Parse(param[1],
            CultureInfo.InvariantCulture) : 1f;
        rotate = true;
        // 0, 1 and 2 rotate only x, y or z, 3 rotates all three; unselected axes are forced to 0
        // rather than kept.
        rotateAxis = sender.ActiveFloatParameter;

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }

    private IEnumerator RotateLoop()
    {
        while (!aiInterface.hasDestructed)
        {
            if (rotate && aiInterface.weaponMesh != null)
            {
                // The direction is measured from the agent's root position but expressed in the
                // mesh parent's space, so the goal is a local rotation.
                Quaternion goalRotation = Quaternion.LookRotation(aiInterface.weaponMesh.parent.InverseTransformDirection(rotateTarget - aiInterface.transform.position));

                // Only the pitch goal passes through CapAngle; yaw and roll goals are used as they
                // are.
                float nextAngleX = Mathf.SmoothDampAngle(aiInterface.weaponMesh.localRotation.eulerAngles.x, CapAngle(goalRotation.eulerAngles.x),
                    ref rotateXVelocity, ROTATE_SMOOTH_TIME * rotateTimeMultiplier, ROTATE_MAX_SPEED, Time.deltaTime);
                float nextAngleY = Mathf.SmoothDampAngle(aiInterface.weaponMesh.localRotation.eulerAngles.y, goalRotation.eulerAngles.y,
                    ref rotateYVelocity, ROTATE_SMOOTH_TIME * rotateTimeMultiplier, ROTATE_MAX_SPEED, Time.deltaTime);
                float nextAngleZ = Mathf.SmoothDampAngle(aiInterface.weaponMesh.localRotation.eulerAngles.z, goalRotation.eulerAngles.z,
                    ref rotateZVelocity, ROTATE_SMOOTH_TIME * rotateTimeMultiplier, ROTATE_MAX_SPEED, Time.deltaTime);

                // A multiplier of 0 replaces the smoothed angles with the goal angles so the mesh
                // jumps there in one frame.
                Boolean isSnap = rotateTimeMultiplier == 0;

                if(isSnap)
                {
                    nextAngleX = goalRotation.eulerAngles.x;
                    nextAngleY = goalRotation.eulerAngles.y;
                    nextAngleZ = goalRotation.eulerAngles.z;
                }

                aiInterface.weaponMesh.localRotation = Quaternion.Euler(rotateAxis == 0 || rotateAxis == 3 ? nextAngleX : 0f,
                    rotateAxis == 1 || rotateAxis == 3 ? nextAngleY : 0f,
                    rotateAxis == 2 || rotateAxis == 3 ? nextAngleZ : 0f);
            }
          
            yield return null;
        }
    }

    /// <summary>
    /// Euler x values strictly between 40 and 90 become 360, which is the same as 0, so such goal
    /// pitches are replaced by level; e.g. 60 becomes 360 while 30 and 300 pass through.
    /// </summary>
    private float CapAngle(float angle)
    {
        if(angle > 40f && angle < 90f)
        {
            return 360f;
        }
        return angle;
    }
}
