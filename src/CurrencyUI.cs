/*
 * Keeps a Text showing the player's balance in one currency, refreshing it on enable and on every
 * Account change until disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Utility;

public class CurrencyUI : MonoBehaviour
{
    public CurrencyType Currency;

    public Text CurrencyText;

    protected void OnEnable()
    {
        Account.Instance.OnChanged += OnChanged;
    
        // Runs once right away so the text is current without waiting for a change.
        OnChanged();
    }

    protected void OnDisable()
    {
        Account.Instance.OnChanged -= OnChanged;
    }

    protected void OnChanged()
    {
        if(CurrencyText != null)
        {
            CurrencyText.text = GetCurrency(Currency);
        }
    }

    /// <summary>
    /// Soft currency goes through UtilityFunctions.ConvertToMoney, hard currency is its plain
    /// ToString, and any other type shows 0.
    /// </summary>
    protected string GetCurrency(CurrencyType currency)
    {
        switch (currency)
        {
            case CurrencyType.HardCurrency:
                return Account.Instance.HardCurrency.ToString();
            case CurrencyType.SoftCurrency:
                return UtilityFunctions.ConvertToMoney(Account.Instance.SoftCurrency);
            default:
                return "0";
        }
    }
}
