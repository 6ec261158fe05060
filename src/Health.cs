using System;
using UnityEngine;

/// <summary>
/// A unit's hit points: Damage takes them, OnHit tells of each hit, and at 0 the unit dies
/// (OnDeath, then the object is destroyed).
/// </summary>
public class Health : MonoBehaviour
{
    public float StartHealth = 100f;
    public float CurrentHealth;

    public event Action OnHit;
    public event Action<Health> OnDeath;

    protected virtual void Awake()
    {
        CurrentHealth = StartHealth;
    }

    public virtual void Damage(float amount)
    {
        if (CurrentHealth <= 0f) return;
        CurrentHealth -= amount;
        if (OnHit != null) OnHit();
        if (CurrentHealth <= 0f) Die();
    }

    protected virtual void Die()
    {
        if (OnDeath != null) OnDeath(this);
        Destroy(gameObject);
    }
}
