/*
 * Sets a one-way reached flag when a collider under a Player enters this trigger between Begin and
 * End, then notifies through ConditionUpdated.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Met when the player's vehicle enters this object's trigger while its objective runs.
/// </summary>
public class ReachDestinationCondition : ObjectiveCondition
{
    private bool running;
    private bool reached;

    public override bool IsMet
    {
        get { return reached; }
    }

    public override void Begin()
    {
        running = true;
    }

    public override void End()
    {
        base.End();
        running = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // Entries before Begin or after End are ignored; GetComponentInParent lets any child
        // collider of the player's vehicle count.
        if (!running || other.GetComponentInParent<Player>() == null) return;
        // reached is never cleared, so the condition stays met after End.
        reached = true;
        ConditionUpdated();
    }

    public override int GetConditionAmount()
    {
        return 1;
    }

    public override List<string> GetPrefixes()
    {
        return new List<string> { ScriptLocalization.Get("Objectives/Reach Destination Objective") };
    }

    public override List<string> GetSuffix()
    {
        return new List<string> { string.Empty };
    }
}
