/*
 * Spins the agent's weapon mesh continuously about one local axis. The first Init starts a single
 * per-instance coroutine that runs every frame until the agent has destructed, easing the current
 * roll speed toward a target. Tick only refreshes that target from the blackboard and sets the
 * axis, so spinning continues between ticks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RollWeapon : AgentAction, IActionClass
{
    private Boolean startedRollLoop;
    private float rollAxis;

    private float rollSpeed;
    private float targetRollSpeed;
    private float targetRollSpeedAcceleration;
    /// <summary>
    /// Smoothing time in seconds given to SmoothDamp; roughly how long a speed change takes to
    /// settle.
    /// </summary>
    private float targetRollSpeedTime = 0.5f;

    public bool OnForward(Tree sender)
    {
        return true;
    }

    public BehaveResult Init(Tree sender)
    {
        if (!startedRollLoop)
        {
            startedRollLoop = true;
            Coroutiner.StartCoroutine(RollLoop());
        }

        return BehaveResult.Success;
    }

    public BehaveResult Tick(Tree sender)
    {
        // A missing key keeps the previous target speed.
        if (blackboard.Fetch(sender.ActiveStringParameter) != null)
        {
            targetRollSpeed = (Single)blackboard.Fetch(sender.ActiveStringParameter);
        }

        // 0, 1 or 2 selects local x, y or z; any other value stops rotation being applied while
        // the speed still eases.
        rollAxis = sender.ActiveFloatParameter;

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }

    private IEnumerator RollLoop()
    {
        while (!aiInterface.hasDestructed)
        {
            if (aiInterface.weaponMesh != null)
            {
                // Maximum speed is unbounded, so only the smoothing time limits how fast the speed
                // changes.
                rollSpeed = Mathf.SmoothDamp(rollSpeed, targetRollSpeed, ref targetRollSpeedAcceleration, targetRollSpeedTime,
                    Single.MaxValue, Time.deltaTime);

                // Adds speed times frame time to the current Euler angles, so speed is in degrees
                // per second; e.g. 180 at 30 fps adds 6 degrees per frame.
                aiInterface.weaponMesh.localRotation = Quaternion.Euler(aiInterface.weaponMesh.localRotation.eulerAngles
                    + new Vector3(rollAxis == 0 ? rollSpeed * Time.deltaTime : 0f, rollAxis == 1 ? rollSpeed * Time.deltaTime : 0f, rollAxis == 2 ? rollSpeed * Time.deltaTime : 0f));
            }
          
            // Waits one frame between steps.
            yield return null;
        }
    }
}
