/// <summary>
/// Three slot kinds, numbered 0 to 2 in declared order.
/// </summary>
public enum SlotType
{
    Primary,
    Secondary,
    Special
}
