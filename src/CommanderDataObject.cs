using UnityEngine;

/// <summary>
/// One commander of the catalogue; Database finds it by its asset name.
/// </summary>
public class CommanderDataObject : ScriptableObject
{
    public string Name;
    public int Rank;
    public Sprite Avatar;
    public Sprite AvatarBW;

    // Bonuses; the panels show each times 5 and hide a zero one.
    public float PrimaryGun;
    public float AutomaticGun;
    public float Armor;
    public float Speed;

    // Not Locked: owned from the start. A zero price offers no button in that currency.
    public bool Locked;
    public int HardCurrency;
    public int SoftCurrency;
}
