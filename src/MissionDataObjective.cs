using System;

/// <summary>
/// The name and objective lines the briefing shows for one mission.
/// </summary>
[Serializable]
public class MissionDataObjective
{
    public string MissionName;
    public string[] Objectives;
}
