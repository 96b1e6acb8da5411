/*
 * Starts the agent's reactor death sounds on the first Init of this action instance, then each
 * tick sets the reactor spin rate to a time value held on the blackboard divided by the float
 * parameter.
 */
using System;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class ReactorSound : AgentAction, IActionClass
{
    private Boolean soundStarted;

    public bool OnForward(Tree sender)
    {
        return true;
    }

    public BehaveResult Init(Tree sender)
    {
        if (!soundStarted)
        {
            soundStarted = true;
            aiInterface.StartReactorDeathSounds();
        }

        return BehaveResult.Success;
    }

    public BehaveResult Tick(Tree sender)
    {
        // The key in the string parameter must hold a Single.
        Single timeElapsed = (Single)blackboard.Fetch(sender.ActiveStringParameter);
        // E.g. 3 stored with a parameter of 6 gives a spin rate of 0.5.
        aiInterface.reactorSpinRate = timeElapsed / sender.ActiveFloatParameter;

        return BehaveResult.Success;
    }

    public void Reset(Tree sender) { }
}
