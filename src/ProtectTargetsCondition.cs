/*
 * Counts the non-null targets at Begin, subscribes to each one's OnDeath and registers it with
 * EventManager, then recomputes IsFailed on every death and reports through ConditionUpdated.
 */
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Holds while at least requiredAliveTargets of its targets live and fails when fewer do. The
/// targets are the player's allies (the convoy).
/// </summary>
public class ProtectTargetsCondition : ObjectiveCondition
{
    public List<Health> targets = new List<Health>();
    public int requiredAliveTargets = 1;
    public int aliveTargets;

    public override bool IsMet
    {
        get { return !IsFailed; }
    }

    public override void Begin()
    {
        aliveTargets = 0;
        foreach (Health target in targets)
        {
            // Null entries are skipped, so they neither count as alive nor subscribe.
            if (target == null) continue;
            aliveTargets++;
            target.OnDeath += OnTargetDestroyed;
            EventManager.RegisterAlly(target.transform);
        }
        // The condition can fail before any death: two valid targets with requiredAliveTargets 3
        // gives 2 < 3, so it starts failed.
        IsFailed = aliveTargets < requiredAliveTargets;
    }

    void OnTargetDestroyed(Health health)
    {
        // Nothing raises the count again, so once failed the condition stays failed.
        aliveTargets--;
        IsFailed = aliveTargets < requiredAliveTargets;
        ConditionUpdated();
    }

    public override int GetConditionAmount()
    {
        return 1;
    }

    public override List<string> GetPrefixes()
    {
        return new List<string> { ScriptLocalization.Get("Objectives/Protect Targets Objective") + " " };
    }

    public override List<string> GetSuffix()
    {
        return new List<string> { "<color=orange>" + aliveTargets + "/" + requiredAliveTargets + "</color>" };
    }
}
