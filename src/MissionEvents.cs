using System;

/// <summary>
/// The mission's own event hub: the mission's begin, its data for the finish screens, and its end.
/// </summary>
public static class MissionEvents {
    public static event Action OnMissionBegin;
    public static event Action OnAbort;
    public static event Action<Mission.MissionData> OnRegisterMissionData;
    public static event Action<SpecialMission.MissionData> OnRegisterspecialMissionData;

    public static void MissionBegin() { if (OnMissionBegin != null) OnMissionBegin(); }
    public static void AbortMission() { if (OnAbort != null) OnAbort(); }
    public static void RegisterMissionData(Mission.MissionData data) { if (OnRegisterMissionData != null) OnRegisterMissionData(data); }
    public static void RegisterspecialMissionData(SpecialMission.MissionData data) { if (OnRegisterspecialMissionData != null) OnRegisterspecialMissionData(data); }
}
