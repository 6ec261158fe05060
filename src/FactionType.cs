/// <summary>
/// The two factions, Allies and Axis, as plain enum values.
/// </summary>
public enum FactionType
{
    Allies,
    Axis
}
