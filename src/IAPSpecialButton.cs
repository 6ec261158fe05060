/*
 * Drives a special-offer purchase button for the garage's selected ship. On enable it subscribes
 * to GarageMenu.OnItemChanged, sets the ship's IAP product, shows a reward-bonus or special label
 * and hides itself once the product is purchased. It also blanks the text under any ValueBG node.
 * Clicks don't go through the base handler; they buy through IAPManager.BuyProduct1. The timer
 * text stays empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.IAP;
using WelbeVel.IAP.SpecialOffers.UI;
using WelbeVel.IAP.UI;

public class IAPSpecialButton : IAPButtonCurrentSpecialOffer
{
    public GarageMenu GarageMenu;

    /// <summary>
    /// 用于显示倍率文字
    /// </summary>
    public GameObject RewardModifierObject;

    public Text RewardModifier;

    /// <summary>
    /// 启用购买选项
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if (GarageMenu != null)
        {
            GarageMenu.OnItemChanged += OnItemChanged;
            // Applies the current selection right away rather than waiting for the next change.
            OnItemChanged();

        }

        GetAllChildren();
    }

    public void ShowADS()
    {
        IAPManager.Instance.ShowInterstitialAd1();
    }

    /// <summary>
    /// 重写子类购买方法
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (IAPProduct != null)
        {
            // Buys when the product isn't purchased yet, or when the button state is None even if
            // it is. A null product does nothing except the log below.
            if (!IAPProduct.IsPurchased || ProductPurchaseState == ButtonState.None)
            {
                IAPManager.Instance.BuyProduct1(IAPProduct.ID);
                Debug.Log("执行到IAPSpecialButton::OnPointerClick0");
            }
        }
        Debug.Log("执行到IAPSpecialButton::OnPointerClick");
    }

    /// <summary>
    /// 清空ValueBG节点的文字
    /// </summary>
    private void GetAllChildren()
    {
        // GetComponentsInChildren includes this object's own Transform but by default skips
        // inactive children, so text under an inactive ValueBG node is left as it is.
        foreach (var item in this.GetComponentsInChildren<Transform>())
        {
            if(item.name == "ValueBG")
            {
                item.GetComponentInChildren<Text>().text = "";
            }
        }
    }

        protected override void OnDisable()
    {
        base.OnDisable();

        if (GarageMenu != null)
        {
            GarageMenu.OnItemChanged -= OnItemChanged;
        }
    }

    protected void OnItemChanged()
    {
        if (GarageMenu.CurrentItem != null)
        {
            SetProduct(GarageMenu.CurrentItem.PlayerShipData.IAPId);
            //super weapons that give 10% more coins than all the others.
            if (GarageMenu.CurrentItem.PlayerShipData.RewardMultiplier > 1)
            {
                RewardModifierObject.SetActive(true);
                // The multiplier is a factor: 1.5 gives (1.5 - 1) * 100 = 50, shown as +50%
                // followed by the reward text.
                var percentage = (GarageMenu.CurrentItem.PlayerShipData.RewardMultiplier - 1) * 100;
                RewardModifier.text = "+"+percentage + "% 奖励";
            }
            else
            {
                RewardModifierObject.SetActive(false);
            }

            //For U2 and U3, which do not give more coins, but add an orange border around the special buy. 
            if (GarageMenu.CurrentItem.PlayerShipData.SpecialBuyMessage)
            {
                // Checked after the multiplier, so a special-buy ship always ends up showing the
                // special label, replacing any bonus text.
                RewardModifierObject.SetActive(true);
                RewardModifier.text = "毁灭者";

            }
            gameObject.SetActive(!IAPProduct.IsPurchased);
        }
    }

    protected override void SetTimeText(string time)
    {
        // Keeps the timer label empty, whatever time the base class passes.
        if (TimerText != null)
        {
            TimerText.text = "";
        }
    }
}
