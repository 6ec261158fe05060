using UnityEngine;

/// <summary>
/// An enemy unit: it makes itself known through EventManager, and when its Health dies it drops
/// its pickup, which the player collects.
/// </summary>
public class Enemy : MonoBehaviour
{
    public ShipDataObject Data;
    public bool IsBoss;
    public PickupType DropType = PickupType.Cash;
    public float DropAmount;

    void Start()
    {
        GetComponent<Health>().OnDeath += OnDeath;
        EventManager.RegisterEnemy(transform);
    }

    void OnDeath(Health health)
    {
        if (DropAmount > 0f) EventManager.Pickup(DropType, DropAmount);
    }
}
