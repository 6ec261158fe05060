/*
 * Buys a set number of one special power with a chosen currency when its button is clicked, then
 * updates and saves the account.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel;
using WelbeVel.Utility;

[RequireComponent(typeof(UIButton))]
public class PurchaseSpecialPower : MonoBehaviour
{
    public SpecialType SpecialType;
    public int Price;
    public Text PriceText;

    protected UIButton UIButton;
    public int PowerUpAmount = 1;
    public CurrencyType currencyType = CurrencyType.SoftCurrency;
    protected void Awake()
    {
        // Runs before the price text is set, so both the displayed and the charged price are ten
        // times the inspector value: 25 becomes 250.
        awake1();
        UIButton = GetComponent<UIButton>();
        UIButton.onClick.AddListener(OnClick);

        if (PriceText != null)
        {
            PriceText.text = UtilityFunctions.ConvertToMoney(Price);
        }
    }

    void awake1()
    {
        Price = Price * 10;
    }
    protected void OnClick()
    {
        if (Singleton<Account>.Instance.PurchaseItem(Price, currencyType))
        {
            Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType] += PowerUpAmount;
            Singleton<Account>.Instance.AccountChanged();
            Singleton<Account>.Instance.Save();
        }
    }
}
