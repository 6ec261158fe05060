/// <summary>
/// The two groups a flag can belong to: Country and Special.
/// </summary>
public enum FlagCategory
{
    Country,
    Special
}
