/// <summary>
/// The kinds of pickup EventManager.Pickup carries; GameStats tallies only Gold and Cash.
/// </summary>
public enum PickupType
{
    Repair,
    DamageIncrease,
    加速,
    Gold,
    Cash,
    Torpedo,
    导弹,
    Airstrike
}
