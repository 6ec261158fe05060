using System;

/// <summary>
/// The saved level of one upgradable part.
/// </summary>
[Serializable]
public class UpgradeSlotInfo
{
    public UpgradeSlotType SlotType;
    public int Level;
}
