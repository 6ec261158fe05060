/// <summary>
/// Two control schemes, tilt and touch; Tilt is zero.
/// </summary>
public enum ControlType
{
    Tilt,
    Touch
}
