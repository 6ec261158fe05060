/*
 * Carries the mission's own events. Mission raises RegisterMissionData, MissionBegin,
 * NewObjectiveBegin and then MissionComplete or MissionFail. Each raiser invokes its event only
 * when it has subscribers.
 */
using System;

/// <summary>
/// The mission's own event hub: the mission's begin, its data for the finish screens, and its end.
/// </summary>
public static class MissionEvents
{
    public static event Action OnMissionBegin;
    public static event Action OnAbort;
    public static event Action<Mission.MissionData> OnRegisterMissionData;
    public static event Action<SpecialMission.MissionData> OnRegisterspecialMissionData;

    public static void MissionBegin() { if (OnMissionBegin != null) OnMissionBegin(); }
    public static void AbortMission() { if (OnAbort != null) OnAbort(); }
    /// <summary>
    /// Mission raises this just before MissionBegin, so data listeners are set before the begin
    /// handlers run.
    /// </summary>
    public static void RegisterMissionData(Mission.MissionData data) { if (OnRegisterMissionData != null) OnRegisterMissionData(data); }
    public static void RegisterspecialMissionData(SpecialMission.MissionData data) { if (OnRegisterspecialMissionData != null) OnRegisterspecialMissionData(data); }

    public static event Action OnNewObjectiveBegin;
    public static event Action OnMissionComplete;
    public static event Action OnSpecialMissionComplete;
    public static event Action OnMissionFail;
    public static event Action OnExternalFailMission;
    public static event Action OnExternalCompleteMission;

    public static void NewObjectiveBegin() { if (OnNewObjectiveBegin != null) OnNewObjectiveBegin(); }
    public static void MissionComplete() { if (OnMissionComplete != null) OnMissionComplete(); }
    public static void SpecialMissionComplete() { if (OnSpecialMissionComplete != null) OnSpecialMissionComplete(); }
    /// <summary>
    /// Mission raises this or MissionComplete at most once a run, guarded by its ended flag.
    /// </summary>
    public static void MissionFail() { if (OnMissionFail != null) OnMissionFail(); }
}
