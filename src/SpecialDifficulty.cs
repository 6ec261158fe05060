/// <summary>
/// The difficulty tiers of a special mission, as the ints the difficulty settings use.
/// </summary>
public static class SpecialDifficulty
{
    public const int Normal = 0;
    public const int Hard = 1;
    public const int Veteran = 2;
}
