using System.Collections.Generic;

/// <summary>
/// One objective of a mission: its conditions and, at the same index, their HUD data.
/// </summary>
[System.Serializable]
public class MissionObjective
{
    public List<ObjectiveConditionData> ObjectiveConditionData = new List<ObjectiveConditionData>();
    public List<ObjectiveCondition> objectiveConditions = new List<ObjectiveCondition>();
}
