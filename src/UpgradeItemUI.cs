/*
 * Shows and buys upgrades for one slot type of the garage's current ship. OnItemChanged runs when
 * the garage changes item, when the row's toggle group changes selection, and when the row is
 * enabled. It reads the slot's level from the ship's stats and its price list from the ship data,
 * then redraws the level bars and the buy button. The selected row also previews the next level on
 * the ship and in the stats panel, and a row that loses selection, or is disabled while selected,
 * rebuilds the ship at its real level. A successful purchase raises the level, saves the ship,
 * redraws the row and asks for an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.IAP;
using WelbeVel.UI;
using DG.Tweening;

public class UpgradeItemUI : MonoBehaviour
{
    [Header("Upgrade UI")]
    public Image[] UpgradeBarImages;
    public Text[] UpgradeText;
    public Color LockedColor;
    public Color UnlockedColor;
    
    [Header("Button")]
    public UIButton     UpradeButton;
    public GameObject   GoldIcon;
    public GameObject   MoneyIcon;

    [Header("Settings")]
    public UpgradeSlotType SlotType;

    public GarageMenu GarageMenu;

    [Header("ToggleGroup Settings")]
    protected UpgradeSlotInfo _currentSlotInfo;
    public UIToggleGroup  UIToggleGroup;
    public int ToggleGroupIndex;
    /// <summary>
    /// Set while this row shows a next-level preview, so only a row that previewed rebuilds the
    /// ship at its real level when it is deselected or disabled.
    /// </summary>
    protected bool _wasSelected = false;

    [Space]
    public ShipStatsUI  ShipStatsUI;

    protected void Awake() 
    {
        if(UpradeButton != null)
        {
            UpradeButton.onClick.AddListener(OnClick);
        }
    }

    protected void Start() 
    {
        if(GarageMenu != null)
            OnItemChanged();
    }

    protected void OnEnable() 
    {   
        if(GarageMenu != null)
            GarageMenu.OnItemChanged += OnItemChanged;

        if(UIToggleGroup != null) 
        {
            UIToggleGroup.OnSelected += OnToggleSelected;
        }

        // Redraws at once on enable, because changes made while the row was disabled were not
        // heard.
        OnItemChanged();
    }

    protected void OnDisable() 
    {
        if(GarageMenu != null)
            GarageMenu.OnItemChanged -= OnItemChanged;

        if(UIToggleGroup != null)
        {
            UIToggleGroup.OnSelected -= OnToggleSelected;
        }

        if(_wasSelected && _currentSlotInfo != null)
        {
            this.GarageMenu.CurrentItem.CreateNewSet(this.SlotType, _currentSlotInfo.Level, false);
            this.ShipStatsUI.SetUpgradeLevel(0,0,0);
            _wasSelected = false;
        }
    }
    
    protected void OnDestroy()
    {
        if(GarageMenu != null)
            GarageMenu.OnItemChanged -= OnItemChanged;
    }

    private void OnToggleSelected(int index)
    {
        OnItemChanged();
    }

    protected void OnItemChanged()
    {
        if(GarageMenu == null || GarageMenu.CurrentItem == null)
        {
            return;
        }
        
        // The level comes from the ship's stats, while the prices come from its PlayerShipData
        // entry for the same slot.
        _currentSlotInfo = GarageMenu.CurrentItem.ShipStats.Upgrades.Find(x => x.SlotType == this.SlotType);

        SetUILevel(_currentSlotInfo.Level, (UIToggleGroup.SelectedIndex == ToggleGroupIndex));

        PlayerShipData shipData = this.GarageMenu.CurrentItem.PlayerShipData;
        PlayerShipData.UpgradeInfo upgradeInfo = System.Array.Find(shipData.UpgradeItems, x => x.UpgradeSlot == this.SlotType);

        if (upgradeInfo != null)
        {
            SetButtonInfomation(upgradeInfo, _currentSlotInfo.Level);
        }

        // Only the row whose ToggleGroupIndex matches the group's selection previews. For example,
        // level 4 with a maximum of 5 sends 5 to the stats panel as the next level, and level 5
        // stays 5.
        if(UIToggleGroup.SelectedIndex == ToggleGroupIndex)
        {
            ShipStatsUI.SetUpgradeLevel(shipData.GetUpgradeLevel(SlotType, true), shipData.GetUpgradeLevel(SlotType, false), Mathf.Clamp(_currentSlotInfo.Level + 1, 0, Account.MaxUpgradeLevel));
            
            // The preview set is built after a tiny tween delay, so it happens after this
            // selection has reached every listening row, including a row that resets its own set
            // in the branch below.
            DOVirtual.DelayedCall(0.001f, () => 
            {
                this.GarageMenu.CurrentItem.CreateNewSet(this.SlotType, _currentSlotInfo.Level + 1, true);
            });

            _wasSelected = true;
        }
        else if(_wasSelected)
        {
            this.GarageMenu.CurrentItem.CreateNewSet(this.SlotType, _currentSlotInfo.Level, false);
            // The stat panel is left to the newly selected row, which may have set it already.
            _wasSelected = false;
        }
    }

    protected void OnClick()
    {   
        PlayerShipData.UpgradeCurrency upgradeCurrency = GetUpgradeInfo();
        // The price is taken from the level before the purchase; nothing changes when PurchaseItem
        // returns false.
        if (Account.Instance.PurchaseItem(upgradeCurrency.Currency, upgradeCurrency.CurrencyType))
        {
            _currentSlotInfo.Level++;
            GarageMenu.CurrentItem.Save();
            OnItemChanged();
            Singleton<IAPManager>.Instance.ShowInterstitialAd();
        }
    }

    protected PlayerShipData.UpgradeCurrency GetUpgradeInfo()
    {
        var upgradeInfo = GarageMenu.CurrentItem.ShipStats.Upgrades.Find(x => x.SlotType == this.SlotType);
        PlayerShipData.UpgradeInfo recordedUpgradeInfo = System.Array.Find(this.GarageMenu.CurrentItem.PlayerShipData.UpgradeItems, x => x.UpgradeSlot == this.SlotType);

        // For lists longer than one entry this works out to the rounded level. With five prices,
        // level 2 gives 2 / 4 * 4 = 2, and level 7 is clamped to the last index, 4.
        int currencyIndex = Mathf.RoundToInt((float) upgradeInfo.Level / ((float) recordedUpgradeInfo.UpgradeCurrencys.Length - 1) * (recordedUpgradeInfo.UpgradeCurrencys.Length-1));
        currencyIndex = Mathf.Clamp(currencyIndex, 0, recordedUpgradeInfo.UpgradeCurrencys.Length - 1);

        if (recordedUpgradeInfo.UpgradeCurrencys.Length == 0)
        {
            return null;
        }
        return recordedUpgradeInfo.UpgradeCurrencys[currencyIndex];
    }

    protected void SetButtonInfomation(PlayerShipData.UpgradeInfo upgradeInfo, int level)
    {
        // At the maximum level the button shows the localized full label and hides both currency
        // icons instead of showing a price.
        if (level == Account.MaxUpgradeLevel)
        {
            if (UpradeButton != null)
            {
                UpradeButton.Text.text = I2.Loc.ScriptLocalization.Get("Upgrade Menu/Full Label");
            }

            if (GoldIcon != null)
            {
                GoldIcon.SetActive(false);
            }

            if (MoneyIcon != null)
            {
                MoneyIcon.SetActive(false);
            }
        }
        else
        {
            int currencyIndex = Mathf.RoundToInt((float) level / ((float) upgradeInfo.UpgradeCurrencys.Length - 1) * (upgradeInfo.UpgradeCurrencys.Length-1));
            currencyIndex = Mathf.Clamp(currencyIndex, 0, upgradeInfo.UpgradeCurrencys.Length - 1);

            // The icon that matches the price's currency type is shown and the other is hidden.
            if (upgradeInfo.UpgradeCurrencys.Length != 0)
            {
                PlayerShipData.UpgradeCurrency currency = upgradeInfo.UpgradeCurrencys[currencyIndex];

                if (UpradeButton != null)
                {
                    UpradeButton.Text.text = currency.Currency.ToString();
                }

                if (GoldIcon != null)
                {
                    GoldIcon.SetActive(currency.CurrencyType == CurrencyType.HardCurrency);
                }

                if (MoneyIcon != null)
                {
                    MoneyIcon.SetActive(currency.CurrencyType == CurrencyType.SoftCurrency);
                }   
            }
        }
    }

    /// <summary>
    /// Active draws the next level as a preview: with level 2, bars 0 to 2 show and bar 2 takes
    /// LockedColor. Inactive shows only bars 0 and 1, all in UnlockedColor. Only the text at index
    /// level shows, and only when active.
    /// </summary>
    public void SetUILevel(int level, bool active)
    {
        for (int i = 0; i < UpgradeBarImages.Length; i++)
        {
            if(active)
            {
                UpgradeBarImages[i].gameObject.SetActive(i <= level);
                UpgradeBarImages[i].color = i == level ? LockedColor : UnlockedColor;
            }
            else
            {
                UpgradeBarImages[i].gameObject.SetActive(i < level);
                UpgradeBarImages[i].color = UnlockedColor;
            }
        }

        for(int i = 0; i < UpgradeText.Length; i++)
        {
            if(active)
            {
                UpgradeText[i].gameObject.SetActive(i == level);
            }
            else
            {
                UpgradeText[i].gameObject.SetActive(false);
            }
        }

        // The button stays interactable until the level equals the number of bars.
        if (UpradeButton != null)
            UpradeButton.Interactable = (level != UpgradeBarImages.Length);
    }
}
