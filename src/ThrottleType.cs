/// <summary>
/// Three throttle input modes: Paddels, Joystick and Combined, numbered 0 to 2.
/// </summary>
public enum ThrottleType
{
    Paddels,
    Joystick,
    Combined
}
