using UnityEngine;
using WelbeVel;

/// <summary>
/// The tally of one mission run: the money for destroyed enemies, the cash and gold picked up,
/// and what repairing the player's vehicle costs.
/// </summary>
public class GameStats : Singleton<GameStats>
{
    public int KillReward = 25;
    public int FullRepairCost = 500;

    public float UnitsDestroyed;
    public float TotalPickedUpCash;
    public float TotalPickedUpGold;
    public int DamageCost;

    void OnEnable()
    {
        EventManager.OnRegisterEnemy += OnRegisterEnemy;
        EventManager.OnPickup += OnPickup;
        EventManager.OnPlayerHealthChanged += OnPlayerHealthChanged;
    }

    void OnDisable()
    {
        EventManager.OnRegisterEnemy -= OnRegisterEnemy;
        EventManager.OnPickup -= OnPickup;
        EventManager.OnPlayerHealthChanged -= OnPlayerHealthChanged;
    }

    void OnRegisterEnemy(Transform enemy)
    {
        enemy.GetComponent<Health>().OnDeath += OnEnemyDeath;
    }

    void OnEnemyDeath(Health health)
    {
        UnitsDestroyed += KillReward;
    }

    void OnPickup(PickupType type, float amount)
    {
        if (type == PickupType.Gold) TotalPickedUpGold += amount;
        if (type == PickupType.Cash) TotalPickedUpCash += amount;
    }

    /// <summary>
    /// The repair cost is the share of health lost times the cost of a full repair.
    /// </summary>
    void OnPlayerHealthChanged(float health)
    {
        DamageCost = Mathf.RoundToInt((1f - Mathf.Clamp01(health)) * FullRepairCost);
    }
}
