/// <summary>
/// The player's vehicle's Health. At 0 the vehicle is disabled but not yet dead: it waits for an
/// emergency repair, and PlayDeath plays its death when none comes. A used Repair special
/// restores it.
/// </summary>
public class PlayerHealth : Health
{
    void OnEnable()
    {
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }

    void OnDisable()
    {
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    protected override void Die()
    {
    }

    public void PlayDeath()
    {
        base.Die();
    }

    void OnSpecialUsed(SpecialType type, int amount)
    {
        if (type != SpecialType.Repair) return;
        CurrentHealth = StartHealth;
        EventManager.PlayerHealthChanged(1f);
    }
}
