/// <summary>
/// Four tank classes, Light through Boss, numbered 0 to 3.
/// </summary>
public enum TankType
{
    Light,
    Medium,
    Heavy,
    Boss
}
