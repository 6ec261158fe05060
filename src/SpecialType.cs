/// <summary>
/// Numbered from 0 without gaps: Account loops over the values by number, and saves each stock
/// under its name.
/// </summary>
public enum SpecialType
{
    Repair,
    Airstrike,
    Flamethrower
}
