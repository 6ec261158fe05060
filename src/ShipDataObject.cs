using UnityEngine;

/// <summary>
/// The data asset of a vehicle: its shown name and flag.
/// </summary>
public class ShipDataObject : ScriptableObject
{
    public string UIFriendlyName;
    public Sprite UIFlag;
}
