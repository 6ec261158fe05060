/// <summary>
/// Three difficulty levels: Normal, Hard and Veteran as 0, 1 and 2.
/// </summary>
public enum DifficultyType
{
    Normal,
    Hard,
    Veteran
}
