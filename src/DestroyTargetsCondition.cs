/*
 * Counts destroyed targets for an objective. Begin sizes one counter per group and counts targets
 * that are already gone. It subscribes to each remaining target's death, which raises both the
 * total and that group's counter and reports the update. IsMet and GetSuffix read the counters
 * that Begin sets up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Met when enough targets are destroyed: requiredTargets in all, or with
/// useSeperateRequiredTargets the group's own number in every group. One row per group.
/// </summary>
public class DestroyTargetsCondition : ObjectiveCondition
{
    public Destructible[] destructibles;
    public uint requiredTargets;
    public bool useSeperateRequiredTargets;
    public uint[] groupRequiredTargets;
    public uint[] groupDestroyedTargets;
    public uint destroyedTargets;

    public override bool IsMet
    {
        get
        {
            // In separate mode, required {2, 1} with destroyed {2, 0} fails on group 1. Destroyed
            // {3, 1} passes, since more than required still counts.
            if (!useSeperateRequiredTargets) return destroyedTargets >= requiredTargets;
            for (int i = 0; i < groupRequiredTargets.Length; i++)
            {
                if (groupDestroyedTargets[i] < groupRequiredTargets[i]) return false;
            }
            return true;
        }
    }

    public override void Begin()
    {
        groupDestroyedTargets = new uint[destructibles.Length];
        for (int i = 0; i < destructibles.Length; i++)
        {
            // A copy per iteration, so each death handler keeps its own group index instead of
            // sharing the loop variable.
            int group = i;
            foreach (Health target in destructibles[i].Targets)
            {
                // A target destroyed before this objective began counts at once.
                if (target == null)
                {
                    // These counts do not call ConditionUpdated.
                    destroyedTargets++;
                    groupDestroyedTargets[group]++;
                }
                else
                {
                    // Each death adds one to the total and one to this group.
                    target.OnDeath += (health) => OnTargetDestroyed(group);
                }
            }
        }
    }

    void OnTargetDestroyed(int group)
    {
        destroyedTargets++;
        groupDestroyedTargets[group]++;
        ConditionUpdated();
    }

    public override int GetConditionAmount()
    {
        return destructibles.Length;
    }

    public override List<string> GetPrefixes()
    {
        List<string> prefixes = new List<string>();
        foreach (Destructible destructible in destructibles)
        {
            // An empty description falls back to the default prefix.
            prefixes.Add(destructible.Description == string.Empty ? "摧毁目标: " : destructible.Description + ": ");
        }
        return prefixes;
    }

    public override List<string> GetSuffix()
    {
        List<string> suffixes = new List<string>();
        for (int i = 0; i < destructibles.Length; i++)
        {
            // Groups beyond groupRequiredTargets fall back to requiredTargets. The shown count is
            // capped: 5 destroyed of 3 required reads 3/3 in green, and 1 of 3 reads 1/3 in
            // orange. Without separate mode, every row shows the same totals.
            uint required = useSeperateRequiredTargets && i < groupRequiredTargets.Length ? groupRequiredTargets[i] : requiredTargets;
            uint destroyed = useSeperateRequiredTargets ? groupDestroyedTargets[i] : destroyedTargets;
            string color = destroyed >= required ? "<color=green>" : "<color=orange>";
            suffixes.Add(color + Mathf.Min(destroyed, required) + "/" + required + "</color>");
        }
        return suffixes;
    }
}
