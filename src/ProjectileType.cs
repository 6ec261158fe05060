/// <summary>
/// Projectile kinds, with None as the default zero value.
/// </summary>
public enum ProjectileType
{
    None,
    Bullet,
    Shell,
    Grenade,
    Missile
}
