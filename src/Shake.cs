/*
 * Triggers an explosion-type screen shake for player one, passing the float parameter and a second
 * value parsed from the string parameter, or 0.5 when that string is blank.
 */
using System;
using System.Globalization;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class Shake : AgentAction, IActionClass
{
    public bool OnForward(Tree sender)
    {
        return true;
    }

    public BehaveResult Init(Tree sender)
    {
        return BehaveResult.Success;
    }

    public BehaveResult Tick(Tree sender)
    {
        // Invariant-culture parsing means "0.8" reads the same on every locale.
        aiInterface.ScreenShake(PlayerID.ONE, sender.ActiveFloatParameter,
            sender.ActiveStringParameter.Trim().Length > 0 ? Single.Parse(sender.ActiveStringParameter, CultureInfo.InvariantCulture)
            : 0.5f, ShakeType.EXPLODE);

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
