using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place on a vehicle where guns of one slot type sit.
/// </summary>
[Serializable]
public class GunSlot
{
    public SlotType SlotType;
    public bool Controllable;
    public List<Transform> Locations = new List<Transform>();
    public List<Vector2> RotationLimit = new List<Vector2>();
    public List<string> UpgradeGunNames = new List<string>();
}
