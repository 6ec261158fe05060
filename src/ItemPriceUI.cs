/*
 * Shows the current garage item's price in one currency. Start subscribes to
 * GarageMenu.OnItemChanged and calls the handler once so the text is filled at once.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Garage;
using WelbeVel.Utility;
using ArabicSupport;

public class ItemPriceUI : MonoBehaviour
{
    public CurrencyType Currency;
    public Text CurrencyText;
    public GarageMenu GarageMenu;

    public void Start()
    {
        GarageMenu.OnItemChanged += OnItemChanged;
        OnItemChanged();
    }

    /// <summary>
    /// Hard currency prints as a plain number and soft currency through ConvertToMoney; any other
    /// currency shows "0".
    /// </summary>
    protected string GetCurrency(PlayerShipData shipData)
    {
        switch (Currency)
        {
            case CurrencyType.HardCurrency:
                return shipData.HardCurrency.ToString();
            case CurrencyType.SoftCurrency:
                return shipData.SoftCurrency.ConvertToMoney();
        }

        return "0";
    }

    protected void OnItemChanged()
    {
        if (CurrencyText != null && GarageMenu.CurrentItem != null)
        {
            CurrencyText.text = GetCurrency(GarageMenu.CurrentItem.PlayerShipData);
        }
    }
}
