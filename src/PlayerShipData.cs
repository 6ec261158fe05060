/// <summary>
/// The data of a vehicle the player can own.
/// </summary>
public class PlayerShipData : ShipDataObject
{
    public bool Locked;
    public int HardCurrency;
    public int SoftCurrency;
    public bool IAPOnly;
    public bool DailyRewards;
    public bool BuildInTurret;
    public bool NoTurret;
    public CameraSetting ShopCameraSettings = new CameraSetting();
    public UpgradeInfo[] UpgradeItems = new UpgradeInfo[0];
    public Skin[] Skins = new Skin[0];

    /// <summary>
    /// Set once the garage has scaled this data's prices, which it does once per data object.
    /// </summary>
    [System.NonSerialized]
    public bool PricesScaled;

    /// <summary>
    /// The part's value before any upgrade (baseValue) or at the top level; 0 for a part the
    /// vehicle can't upgrade.
    /// </summary>
    public float GetUpgradeLevel(UpgradeSlotType slot, bool baseValue)
    {
        UpgradeInfo info = System.Array.Find(UpgradeItems, x => x.UpgradeSlot == slot);
        if (info == null) return 0f;
        return baseValue ? info.BaseValue : info.MaxValue;
    }

    /// <summary>
    /// An upgradable part: its value range and the price of each next level.
    /// </summary>
    [System.Serializable]
    public class UpgradeInfo
    {
        public UpgradeSlotType UpgradeSlot;
        public float BaseValue;
        public float MaxValue;
        public UpgradeCurrency[] UpgradeCurrencys = new UpgradeCurrency[0];
    }

    [System.Serializable]
    public class UpgradeCurrency
    {
        public int Currency;
        public CurrencyType CurrencyType;
    }

    public string IAPId;
    public float RewardMultiplier = 1f;
    public bool SpecialBuyMessage;
}
