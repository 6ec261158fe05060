/*
 * Runs a mission once LoadInScenes reports it done: it registers its reward data, raises
 * MissionBegin and starts its objectives in list order, one at a time. Every condition of the
 * current objective calls CheckObjective through OnStateChanged. Once any condition fails, or all
 * of them are met, the conditions are unhooked and ended. Then the next objective begins, or the
 * mission fails or completes. A player health of 0 or below also fails it, and the ended flag lets
 * only the first end count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission of a MissionN scene: when the player starts the battle it hands its data to the
/// finish screens, begins, and runs its objectives one after another. All of them done completes
/// the mission; a failed one, or the player's vehicle destroyed, fails it.
/// </summary>
public class Mission : MonoBehaviour
{
    [System.Serializable]
    public class MissionReward
    {
        public int SoftCurrencyReward;
        public int HardCurrencyReward;
    }

    /// <summary>
    /// The mission's reward for each difficulty.
    /// </summary>
    [System.Serializable]
    public class MissionData
    {
        public MissionReward Normal;
        public MissionReward Hard;
        public MissionReward Veteran;

        /// <summary>
        /// 1 gives Hard and 2 gives Veteran; any other value, including 0, negatives and 3 or more,
        /// gives Normal.
        /// </summary>
        public MissionReward GetDifficultyReward(int difficulty)
        {
            switch (difficulty)
            {
                case 1:
                    return Hard;
                case 2:
                    return Veteran;
                default:
                    return Normal;
            }
        }
    }

    public MissionData Data;
    public List<MissionObjective> Objectives = new List<MissionObjective>();

    /// <summary>
    /// Set before MissionFail or Complete is raised; after that, condition changes and player
    /// health are ignored.
    /// </summary>
    private bool ended;

    public MissionObjective CurrentMissionObjective
    {
        // Objectives must not be empty: Begin reads index 0, and the List indexer throws
        // otherwise.
        get { return Objectives[CurrentObjectiveIndex]; }
    }

    public int CurrentObjectiveIndex { get; private set; }

    public int TotalObjectives
    {
        get { return Objectives.Count; }
    }

    private void OnEnable()
    {
        LoadInScenes.OnDoneHandler += Begin;
        EventManager.OnPlayerHealthChanged += OnPlayerHealthChanged;
    }

    private void OnDisable()
    {
        LoadInScenes.OnDoneHandler -= Begin;
        EventManager.OnPlayerHealthChanged -= OnPlayerHealthChanged;
    }

    private void OnPlayerHealthChanged(float health)
    {
        if (ended || health > 0f) return;
        ended = true;
        MissionEvents.MissionFail();
    }

    private void Begin()
    {
        RegisterData();
        MissionEvents.MissionBegin();
        BeginObjective(0);
    }

    protected virtual void RegisterData()
    {
        MissionEvents.RegisterMissionData(Data);
    }

    protected virtual void Complete()
    {
        MissionEvents.MissionComplete();
    }

    private void BeginObjective(int index)
    {
        CurrentObjectiveIndex = index;
        foreach (ObjectiveCondition condition in CurrentMissionObjective.objectiveConditions)
        {
            condition.OnStateChanged += CheckObjective;
            condition.Begin();
        }
        MissionEvents.NewObjectiveBegin();
        // Catches conditions already met or failed at start. An objective with no conditions
        // counts as met, since TrueForAll on an empty list is true, so it passes at once.
        CheckObjective();
    }

    private void CheckObjective()
    {
        if (ended) return;
        List<ObjectiveCondition> conditions = CurrentMissionObjective.objectiveConditions;
        bool failed = conditions.Exists(x => x.IsFailed);
        // A failed condition wins over met ones: the objective fails even if every other condition
        // holds.
        if (!failed && !conditions.TrueForAll(x => x.IsMet)) return;

        foreach (ObjectiveCondition condition in conditions)
        {
            // These conditions are unhooked and ended before the next objective begins, so their
            // later changes can't re-check the new objective.
            condition.OnStateChanged -= CheckObjective;
            condition.End();
        }
        if (failed)
        {
            ended = true;
            MissionEvents.MissionFail();
        }
        else if (CurrentObjectiveIndex + 1 < TotalObjectives)
        {
            // BeginObjective checks the new objective at once, so objectives that are already met
            // chain through in one call.
            BeginObjective(CurrentObjectiveIndex + 1);
        }
        else
        {
            ended = true;
            Complete();
        }
    }
}
