using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Holds while time is left and fails when it runs out. It shows the objective's timer bar while
/// its objective runs.
/// </summary>
public class TimeLimitCondition : ObjectiveCondition
{
    public float TimeLimit = 60f;
    public string Description;
    public float RemainingTime;

    private bool running;

    public override bool IsMet
    {
        get { return !IsFailed; }
    }

    public override void Begin()
    {
        RemainingTime = TimeLimit;
        running = true;
        EventManager.SetObjectiveTimeLimit(TimeLimit, RemainingTime, Description);
    }

    public override void End()
    {
        base.End();
        running = false;
        EventManager.HideObjectiveTimeLimit();
    }

    void Update()
    {
        if (!running) return;
        int shownSeconds = (int)RemainingTime;
        RemainingTime = Mathf.Max(RemainingTime - Time.deltaTime, 0f);
        if (RemainingTime <= 0f)
        {
            running = false;
            IsFailed = true;
            ConditionUpdated();
        }
        else if ((int)RemainingTime != shownSeconds)
        {
            ConditionUpdated();
        }
    }

    public override int GetConditionAmount()
    {
        return 1;
    }

    public override List<string> GetPrefixes()
    {
        return new List<string> { ScriptLocalization.Get("Objectives/Time Limit Objective") };
    }

    /// <summary>
    /// The time left as MM:SS, red in the last 15 seconds.
    /// </summary>
    public override List<string> GetSuffix()
    {
        DateTime time = new DateTime().AddSeconds((long)RemainingTime);
        string color = RemainingTime < 15 ? " <color=red>" : " <color=orange>";
        return new List<string> { color + time.Minute.ToString("D2") + ":" + time.Second.ToString("D2") + "</color>" };
    }
}
