/*
 * Non-blocking random delay: each tick checks whether a randomly chosen wait has passed, returning
 * Failure until it has and Success once it has. Start time and chosen duration live on the
 * blackboard under keys built from a caller-supplied prefix, so nodes with different prefixes wait
 * independently. On success both keys are cleared, so the next tick starts a new wait.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rewired;
using Behave.Runtime;
using UnityEngine;

public class RandomWait : AgentAction, IActionClass
{
    private const String WAIT_BEGIN = "_wait_begin";
    private const String WAIT_TIME = "_wait_time";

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
        // The string parameter is "prefix" or "prefix,min" and the float parameter is the upper
        // bound; e.g. "idle,2" with 5 waits a random 2 to 5 seconds.
        String[] param = sender.ActiveStringParameter.Split (',');
        String uniqueString = param [0];
        Single waitMin = param.Length > 1 ? Single.Parse (param [1], CultureInfo.InvariantCulture) : 0f;
        
        if(blackboard.Fetch(uniqueString + WAIT_BEGIN) == null)
        {
            blackboard.Put(uniqueString + WAIT_BEGIN, Time.time);
        }
        // Checked separately so each value is set only once per wait and the duration stays fixed
        // until it expires.
        if(blackboard.Fetch(uniqueString + WAIT_TIME) == null)
        {
            blackboard.Put(uniqueString + WAIT_TIME, UnityEngine.Random.Range(waitMin, sender.ActiveFloatParameter));
        }

        Single wait = (Single)blackboard.Fetch(uniqueString + WAIT_TIME);
        Single elapsed = Time.time - (Single)blackboard.Fetch(uniqueString + WAIT_BEGIN);
        
        if(elapsed >= wait)
        {
            // Removing both keys makes the next tick pick a fresh start time and duration.
            blackboard.Remove(uniqueString + WAIT_BEGIN);
            blackboard.Remove(uniqueString + WAIT_TIME);
            return BehaveResult.Success;
        }

        return BehaveResult.Failure;
    }

    public void Reset(Tree sender) { }
}
