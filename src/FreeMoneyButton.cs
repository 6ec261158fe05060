/*
 * Grants currency for watching a rewarded video. Clicking the UIButton on the same object starts
 * the video. Its completion callback adds Amount to the Account balance picked by Type and sends
 * an analytics event.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.UI;

[RequireComponent (typeof(UIButton))]
public class FreeMoneyButton : MonoBehaviour
{
    public CurrencyType Type;

    protected UIButton _button;
    public int Amount = 5;

    #region Unity Methods

    protected void Awake()
    {
        _button = GetComponent<UIButton>();
        _button.onClick.AddListener(Onclick);
    }
    #endregion

    protected void Onclick()
    {

		VideoAdHandler.Instance.ShowRewardVideo (AddFreeMoney);
    }

    protected void AddFreeMoney()
    {
        if (Account.Instance != null)
        {
            switch (Type)
            {
                // A Type other than these two leaves both balances unchanged. The analytics event
                // is still sent, as it is when Account.Instance is null.
                case CurrencyType.HardCurrency:

                    Account.Instance.HardCurrency += Amount;
                    break;

                case CurrencyType.SoftCurrency:

                    Account.Instance.SoftCurrency += Amount;
                    break;
            }
        }

		AnalyticsManager.CreateEvent ("VideoRewards", "Free Gold");
    }

}
