/// <summary>
/// Three turret kinds, numbered 0 to 2; SpecialGun and TurretController each store one.
/// </summary>
public enum TurretType
{
    MachineGun,
    GrenadeLauncher,
    MissileLauncher
}
