/// <summary>
/// The mission of a SpecialMissionN scene: a Mission that reports as a special one.
/// </summary>
public class SpecialMission : Mission
{
    protected override void RegisterData()
    {
        MissionEvents.RegisterspecialMissionData(Data);
    }

    protected override void Complete()
    {
        MissionEvents.SpecialMissionComplete();
    }
}
