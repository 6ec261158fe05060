using System;
using System.Collections.Generic;

/// <summary>
/// A vehicle's saved state, kept as XML under "&lt;ShipID&gt;_Stats": owned or not, its upgrade levels
/// and its equipped special gun, flag and skin.
/// </summary>
[Serializable]
public class ShipStats
{
    public bool Unlocked { get; set; }
    public List<UpgradeSlotInfo> Upgrades = new List<UpgradeSlotInfo>();
    public string SpecialGunId { get; set; }
    public string FlagId { get; set; }
    public string SkinId { get; set; }
}
