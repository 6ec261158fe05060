/// <summary>
/// The fire control of a special turret: a Fireable that knows its special gun.
/// </summary>
public class TurretController : Fireable
{
    public SpecialGun SpecialGun;
    public TurretType TurretType;
}
