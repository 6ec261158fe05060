using System;

/// <summary>
/// A special weapon of the customisation shop. Database names entries 0 to 5 and scales Price.
/// </summary>
[Serializable]
public class SpecialGun
{
    public string ID;
    public int Price;
    public CurrencyType CurrencyType;
    public string Name;
    public string Description;
    public TurretType TurretType;
    public ProjectileType ProjectileType;
    public ResourceReference<UnityEngine.Sprite> Sprite;
    public ResourceReference<UnityEngine.GameObject> Prefab;
    public float Damage;
    public float FireRate;
    public float Duration;
    public float CoolDown;
    public float DamageUI;
    public float FireRateUI;

    public float CalculateDamage()
    {
        return Damage;
    }

    public float CalculateFireRate()
    {
        return FireRate;
    }
}
