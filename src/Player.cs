using UnityEngine;

/// <summary>
/// The player's vehicle in a mission: it makes itself known through EventManager and reports
/// the health left (0..1) after each hit.
/// </summary>
public class Player : MonoBehaviour
{
    protected Health _health;

    void Start()
    {
        _health = GetComponent<Health>();
        _health.OnHit += OnHit;
        EventManager.RegisterPlayer(transform);
    }

    void OnHit()
    {
        EventManager.PlayerHealthChanged(_health.CurrentHealth / _health.StartHealth);
    }
}
