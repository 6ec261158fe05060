/*
 * Shows the current objective's progress as a column of text rows drawn from a reusable pool. When
 * a new objective begins, it finds the scene's Mission, or the SpecialMission when there is none,
 * and hides every row. It then builds one Objective per condition, reserving as many rows as the
 * condition reports and registering OnConditionUpdated with the condition's index. Each update
 * rebuilds that condition's rows from its prefixes and current suffixes, then swaps three English
 * phrases for Chinese. Endless waves replace all rows with a single wave counter.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionObjectiveUI : MonoBehaviour
{
    public Text ObjectiveText;

    public GameObject ObjectiveTextPrefab;

    public float DistanceTweak;

    protected Mission _mission;

    protected SpecialMission _specialMission;

    protected Transform _player;

    /// <summary>
    /// Cursor into the pool: the next row GetTextField hands out. It is reset to 0 when all rows
    /// are hidden.
    /// </summary>
    protected int _textIndex;

    /// <summary>
    /// Pool of every row created so far; rows are hidden but never removed.
    /// </summary>
    protected List<Text> _objective = new List<Text>();

    /// <summary>
    /// One condition's display state: its rows, the fixed prefix for each row and the row count,
    /// kept in step by index.
    /// </summary>
    public class Objective
    {
        public List<Text> texts;
        public List<string> prefix;
        public int amount;
        public ObjectiveCondition condition;
    }

    private List<Objective> objectives = new List<Objective>();

    /// <summary>
    /// Subscriptions last from Awake to OnDestroy, so the handlers still run while the component is
    /// disabled.
    /// </summary>
    protected virtual void Awake()
    {
        MissionEvents.OnNewObjectiveBegin += MissionEvents_OnNewObjectiveBegin;
        EventManager.OnRegisterPlayer += OnRegisterPlayer;
        EventManager.OnWaveStart += EventManager_OnWaveStart;
    }

    // Use this for initialization
    void Start()
    {
        // Right after Start the objective list is usually empty. The same replacement runs again
        // after each objective begins and each condition update.
        TranslateObjectiveTexts();
    }
    void TranslateObjectiveTexts()
    {//修改中文
        // Only the three listed English phrases are replaced; a row already translated contains
        // none of them and is left unchanged.
        for (int i = 0; i < objectives.Count; i++)
        {
            for (int j = 0; j < objectives[i].texts.Count; j++)
            {
                string temp = objectives[i].texts[j].text;
                temp = temp.Replace("Destroy supplies", "摧毁补给");
                temp = temp.Replace("Defend the objective", "保卫目标");
                temp = temp.Replace("Defeat the remaining enemies", "消灭剩余敌人");
                objectives[i].texts[j].text = temp;
            }
        }
    }


    protected void OnDestroy()
    {
        MissionEvents.OnNewObjectiveBegin -= MissionEvents_OnNewObjectiveBegin;
        EventManager.OnRegisterPlayer -= OnRegisterPlayer;
        EventManager.OnWaveStart -= EventManager_OnWaveStart;
    }

    protected void OnRegisterPlayer(Transform trans)
    {
        _player = trans;
    }

    void EventManager_OnWaveStart(int index)
    {
        EndlessWave(index);
    }

    protected Text GetTextField()
    {
        // Hands out the row at the cursor and advances it, so after each reset rows are filled in
        // request order.
        var textField = GetTextField(_textIndex);
        _textIndex++;
        return textField;
    }

    protected Text GetTextField(int index)
    {
        Text textField;

        // Pooled rows are reused and reactivated; past the pool's end, a new row is cloned under
        // this object and added. After a reset with 3 pooled rows, a fourth request creates one
        // new row and the pool grows to 4.
        if (index < _objective.Count)
        {
            textField = _objective[index];
            textField.gameObject.SetActive(true);
        }
        else
        {
            var go = GameObject.Instantiate(ObjectiveTextPrefab, transform);
            go.transform.position = Vector3.zero;
            go.transform.localScale = Vector3.one;
            textField = go.GetComponent<Text>();
            _objective.Add(textField);
        }
        return textField;
    }

    protected void TurnOffAllTextField()
    {
        foreach (var text in _objective)
        {
            // Destroyed rows compare equal to null in Unity and are skipped.
            if (text != null)
            {
                text.gameObject.SetActive(false);
            }
        }
        _textIndex = 0;
    }

    void MissionEvents_OnNewObjectiveBegin()
    {
        OnObjectiveBegin();
        TranslateObjectiveTexts();
    }

    protected virtual void OnObjectiveBegin()
    {
        // Both lookups are cached after the first hit, and the Mission is used whenever one
        // exists.
        if (_mission == null)
        {
            _mission = FindObjectOfType<Mission>();
        }

        if (_specialMission == null)
        {
            _specialMission = GameObject.FindObjectOfType<SpecialMission>();
        }

        TurnOffAllTextField();

        List<ObjectiveConditionData> conditionsData;

        if (_mission != null)
        {
            conditionsData = _mission.CurrentMissionObjective.ObjectiveConditionData;
        }
        else
        {
            conditionsData = _specialMission.CurrentMissionObjective.ObjectiveConditionData;
        }

        if (ObjectiveText != null)
        {
            if (_mission != null)
            {
                // Shows a one-based position: CurrentObjectiveIndex 1 of 5 objectives reads 2/5.
                ObjectiveText.text = ScriptLocalization.Get("Objectives/Objectives Text") + " " + (_mission.CurrentObjectiveIndex + 1) + "/" + _mission.TotalObjectives;
            }
            else
            {
                ObjectiveText.text = ScriptLocalization.Get("Objectives/Objectives Text") + " " + (_specialMission.CurrentObjectiveIndex + 1) + "/" + _specialMission.TotalObjectives;
            }
        }

        // The list is rebuilt from scratch, so condition i sits at position i and callbacks
        // carrying i find it.
        objectives.Clear();
        for (int i = 0; i < conditionsData.Count; i++)
        {
            var objective = new Objective();
            objective.texts = new List<Text>();
            if (_mission != null)
            {
                objective.condition = _mission.CurrentMissionObjective.objectiveConditions[i];
            }
            else
            {
                objective.condition = _specialMission.CurrentMissionObjective.objectiveConditions[i];
            }


            // The callback is tagged with i, the position this objective takes in the list.
            objective.condition.SetConditionUpdatedCallback(OnConditionUpdated, i);

            objective.amount = objective.condition.GetConditionAmount();

            // Rows are taken from the pool in condition order, so condition 0's rows appear first.
            for (int j = 0; j < objective.amount; j++)
            {
                objective.texts.Add(GetTextField());
            }

            objective.prefix = objective.condition.GetPrefixes();

            // The objective is added before the first OnConditionUpdated call, which looks it up
            // by index.
            objectives.Add(objective);

            OnConditionUpdated(i);
        }
    }

    //Updating the UI Stuff
    void OnConditionUpdated(int index)
    {
        // index must be a position in the current objectives list. suffix needs at least amount
        // entries, one per row; the prefixes are reused unchanged.
        var objective = objectives[index];
        ObjectiveConditionData conditionData;
        if (_mission != null)
        {
            conditionData = _mission.CurrentMissionObjective.ObjectiveConditionData[index];
        }
        else
        {
            conditionData = _specialMission.CurrentMissionObjective.ObjectiveConditionData[index];
        }
        var suffix = objective.condition.GetSuffix();
        for (int i = 0; i < objective.amount; i++)
        {
            objective.texts[i].text = objective.prefix[i] + suffix[i];
        }
        // The rows are rebuilt from the untranslated prefixes, so the replacement runs again.
        TranslateObjectiveTexts();
    }

    void EndlessWave(int index)
    {
        // Replaces any objective rows with a single row: the localized endless text followed by
        // the wave number, so wave 3 ends in " 3".
        TurnOffAllTextField();
        var text = GetTextField();
        text.text = ScriptLocalization.Get("Objectives/Endless Objective") + " " + index;
    }

    void DestroyTargets(int index)
    {
        TurnOffAllTextField();

        ObjectiveCondition objectiveCondition;
        if (_mission != null)
        {
            objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
        }
        else
        {
            objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
        }

        var destroyTargetsCondition = objectiveCondition as DestroyTargetsCondition;

        Text text = null;

        // One row per destructible. With separate targets, group i uses its own required count
        // when that array has one, and always its own destroyed count; otherwise every row shows
        // the shared totals.
        for (int i = 0; i < destroyTargetsCondition.destructibles.Length; i++)
        {
            var destructible = destroyTargetsCondition.destructibles[i];
            text = GetTextField();

            // An empty description falls back to a fixed Chinese label.
            string destructibleDescription = destructible.Description == string.Empty ? "摧毁目标: " : destructible.Description + ": ";

            uint requiredTargetAmount = destroyTargetsCondition.requiredTargets;

            if (destroyTargetsCondition.useSeperateRequiredTargets && i < destroyTargetsCondition.groupRequiredTargets.Length)
            {
                requiredTargetAmount = destroyTargetsCondition.groupRequiredTargets[i];
            }

            uint destroyedTargetAmount = destroyTargetsCondition.useSeperateRequiredTargets ? destroyTargetsCondition.groupDestroyedTargets[i] : destroyTargetsCondition.destroyedTargets;

            // The shown count is capped at the requirement: 5 destroyed of 3 required reads 3/3 in
            // green, and 2 of 3 reads 2/3 in orange.
            string targetColor = destroyedTargetAmount >= requiredTargetAmount ? "<color=green>" : "<color=orange>";
            text.text = destructibleDescription + targetColor + Mathf.Min(destroyedTargetAmount, requiredTargetAmount) + "/" + requiredTargetAmount + "</color>";
        }
    }

    void ReachDestination(int index)
    {
        TurnOffAllTextField();

        ObjectiveCondition objectiveCondition;
        if (_mission != null)
        {
            objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
        }
        else
        {
            objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
        }

        var reachDestinationCondition = objectiveCondition as ReachDestinationCondition;

        var text = GetTextField();
        // The rows are cleared and a single localized reach-destination line is shown.
        text.text = ScriptLocalization.Get("Objectives/Reach Destination Objective");
    }

    void ProtectTargets(int index)
    {
        TurnOffAllTextField();

        ObjectiveConditionData conditionData;
        ObjectiveCondition objectiveCondition;
        if (_mission != null)
        {
            conditionData = _mission.CurrentMissionObjective.ObjectiveConditionData[index];
            objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
        }
        else
        {
            conditionData = _specialMission.CurrentMissionObjective.ObjectiveConditionData[index];
            objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
        }

        var protectTargetsCondition = objectiveCondition as ProtectTargetsCondition;

        for (int i = 0; i < conditionData.Destructibles.Length; i++)
        {
            var destructible = conditionData.Destructibles[i];
            var text = GetTextField();

            string destructibleName = string.Empty;
            // Name priority is the localized ID, then the plain description, then the generic
            // protect-targets text; the alive count is always orange.
            if (!string.IsNullOrEmpty(destructible.LocalisedID))
                destructibleName = ScriptLocalization.Get(destructible.LocalisedID) + " ";
            if (!string.IsNullOrEmpty(destructible.Description) && string.IsNullOrEmpty(destructibleName))
                destructibleName = destructible.Description + " ";
            if (string.IsNullOrEmpty(destructibleName))
                destructibleName = ScriptLocalization.Get("Objectives/Protect Targets Objective");
            text.text = destructibleName + " <color=orange>" + protectTargetsCondition.aliveTargets + "/" + protectTargetsCondition.requiredAliveTargets + "</color>";
        }
    }

    void TimeLimit(int index)
    {
        TurnOffAllTextField();

        ObjectiveCondition objectiveCondition;
        if (_mission != null)
        {
            objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
        }
        else
        {
            objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
        }

        var timeLimitCondition = objectiveCondition as TimeLimitCondition;

        // Remaining seconds are truncated to a whole number and read as a clock: 75.9 seconds
        // becomes 01:15 in orange, and anything under 15 seconds turns red.
        var myDate = new DateTime();
        myDate = myDate.AddSeconds((long)timeLimitCondition.RemainingTime);
        var text = GetTextField();
        string s = ScriptLocalization.Get("Objectives/Time Limit Objective");
        if (timeLimitCondition.RemainingTime < 15)
        {
            text.text = s + " <color=red>" + myDate.Minute.ToString("D2") + ":" + myDate.Second.ToString("D2") + "</color>";
        }
        else
        {
            text.text = s + " <color=orange>" + myDate.Minute.ToString("D2") + ":" + myDate.Second.ToString("D2") + "</color>";
        }
    }

    void EnableGameObjects(int index)
    {
        // Unlike the other row builders, this one does not hide existing rows first, and it shows
        // the description key itself with no localisation lookup.
        ObjectiveCondition objectiveCondition;
        if (_mission != null)
        {
            objectiveCondition = _mission.CurrentMissionObjective.objectiveConditions[index];
        }
        else
        {
            objectiveCondition = _specialMission.CurrentMissionObjective.objectiveConditions[index];
        }

        EnableGameObjectsCondition enableGameObjectsCondition = objectiveCondition as EnableGameObjectsCondition;

        var text = GetTextField();
        text.text = enableGameObjectsCondition.ObjectiveDescriptionKey;
    }
}
