/// <summary>
/// One special mission of the catalogue, with a campaign mission's data; Database writes the first
/// one's title and description.
/// </summary>
public class SpecialMissionDataObject : MissionDataObject
{
}
