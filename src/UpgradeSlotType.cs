/// <summary>
/// The upgradable parts of a vehicle; the values must run 0, 1, 2... (CharacterShip casts them).
/// </summary>
public enum UpgradeSlotType
{
    PrimairyGun,
    SecondaryGun,
    Armor,
    Speed,
    Special,
    Gunner,
    SpecialGun
}
