using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One condition of a mission objective. It reports its progress as text rows (prefix and suffix
/// per row), calls back with its index when the progress changes, and tells its objective when
/// it is met or failed.
/// </summary>
public abstract class ObjectiveCondition : MonoBehaviour
{
    public event Action OnStateChanged;

    private Action<int> onUpdated;
    private int index;

    public bool IsFailed { get; protected set; }

    /// <summary>
    /// Whether the condition holds now; an objective is done when all of its conditions hold.
    /// </summary>
    public abstract bool IsMet { get; }

    public virtual void Begin()
    {
    }

    /// <summary>
    /// The objective is over: no more progress reaches its rows.
    /// </summary>
    public virtual void End()
    {
        onUpdated = null;
    }

    public void SetConditionUpdatedCallback(Action<int> onUpdated, int index)
    {
        this.onUpdated = onUpdated;
        this.index = index;
    }

    public abstract int GetConditionAmount();

    public abstract List<string> GetPrefixes();

    public abstract List<string> GetSuffix();

    protected void ConditionUpdated()
    {
        if (onUpdated != null) onUpdated(index);
        if (OnStateChanged != null) OnStateChanged();
    }
}
