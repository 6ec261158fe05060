/*
 * Keeps a purchase button in step with the garage's selected ship. While enabled it listens to
 * GarageMenu.OnItemChanged, points the button at the selected ship's IAP product and hides itself
 * once that product is purchased. Without a GarageMenu it deactivates itself on enable. It also
 * forwards rewarded-video requests to IAPManager.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.IAP;
using WelbeVel.IAP.UI;

public class IAPShopButton : IAPButtonDefault
{
    public GarageMenu GarageMenu;

    protected override void OnEnable()
    {
        base.OnEnable();
        
        if(GarageMenu != null)
        {
            GarageMenu.OnItemChanged += OnItemChanged;
            Debug.Log("购买完全体按钮");
            // Shown or hidden now for the current selection: hiding it here would run OnDisable,
            // which unsubscribes OnItemChanged, so nothing could show it again.
            OnItemChanged();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 调用广告视频接口
    /// </summary>
    public void ShowRewardedVideoAds()
    {
        IAPManager.Instance.ShowRewardedVideoAds();
    }

    /// <summary>
    /// 获取所有子节点
    /// </summary>
    private void GetAllChildren()
    {
        // Logs each transform under this button, including its own, and adds the text when the
        // transform has a Text component.
        foreach (var item in this.GetComponentsInChildren<Transform>())
        {
            if (item.GetComponent<UnityEngine.UI.Text>() != null)
            {
                Debug.Log("名称:" + item.name + "_内容:" + item.GetComponent<UnityEngine.UI.Text>().text);
            }
            else
            {
                Debug.Log("组件名称:" + item.name);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GarageMenu != null)
        {
            // Unsubscribing here means a disabled button no longer reacts to selection changes.
            GarageMenu.OnItemChanged -= OnItemChanged;
        }
    }

    protected void OnItemChanged()
    {
        // With no ship selected, the button keeps its current product and visibility.
        if (GarageMenu.CurrentItem != null)
        {
            SetProduct(GarageMenu.CurrentItem.PlayerShipData.IAPId);
            gameObject.SetActive(!IAPProduct.IsPurchased);
        }
    }
}
