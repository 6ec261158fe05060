/*
 * Drives a purchase button for a special offer's product. On enable it hides the offer panel and
 * the timer's parent object, asks IAPManager for the offer named by ProductId, subscribes
 * SetButtonInformation to that offer's OnNewOffer event and applies the current offer state at
 * once. SetButtonInformation swaps the button's product to the offer's product and toggles the
 * discount, timer and old-price objects. It then fills the price, sprite, discount and the group's
 * highest price as the old price, and stores the offer end time. Update redraws the countdown
 * every frame from that stored time. The OnNewOffer handler is removed on disable and on destroy.
 */
using System;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    /// <summary>
    /// Uses the two-argument form, so SpecialOffer is true and the product type is
    /// SpecialOfferBase.
    /// </summary>
    [IAPProductMenu(typeof(SpecialOfferBase), true)]
    public class IAPButtonCurrentSpecialOffer : IAPButtonDefault
    {
        /// <summary>
        /// When true, the discount, timer and old-price objects follow whether an offer is active,
        /// and the button state is not changed here. When false, discount and timer stay shown, and
        /// the button is enabled only during an active, unpurchased offer.
        /// </summary>
        [Header("Special Offer Information")]
        public bool ShowDefaultOffer;

        public Text OldPriceText;
        public GameObject OldPriceObject;

        [Space]
        public Text TimerText;
        public GameObject TimerObject;

        [Space]
        public Text DiscountText;
        public GameObject DiscountGameObject;

        public GameObject SpecialOfferGameObject;

        /// <summary>
        /// Set by SetSpecialOffer; null when IAPManager has no offer for ProductId, which both
        /// unsubscribe paths check.
        /// </summary>
        public SpecialOfferBase specialOfferBase { get; protected set; }

        /// <summary>
        /// The default DateTime lies in the past, so until an offer sets it the remaining time is
        /// negative and Update shows 00:00:00.
        /// </summary>
        protected DateTime OfferEndTime = new DateTime();

        protected override void OnProductPurchase(IAPProduct product)
        {
            base.OnProductPurchase(product);
            Debug.Log("IAPButtonCurrentSpecialOffer::OnEnable");
        }

        /// <summary>
        /// Base enable runs first and syncs the state of whatever product is assigned;
        /// SetSpecialOffer then replaces that product with the offer's. TimerText must be assigned,
        /// since its parent is hidden without a null check.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            //Disable Timer
            TimerText.transform.parent.gameObject.SetActive(false);

            SetSpecialOffer();
        }
        /// <summary>
        /// Pairs with the subscription in SetSpecialOffer, so a disabled button stops reacting to
        /// offer changes.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer -= SetButtonInformation;
            }
        }

        /// <summary>
        /// Hides the offer panel, then follows the offer that ProductId names and applies its
        /// current state.
        /// </summary>
        protected virtual void SetSpecialOffer()
        {
            // Hidden first so that the panel stays hidden when no offer is found.
            SpecialOfferGameObject.SetActive(false);
            specialOfferBase = IAPManager.Instance.GetSpecialOffer(ProductId);
            if (specialOfferBase == null) return;
            // Later offer changes re-run SetButtonInformation with the new state.
            specialOfferBase.OnNewOffer += SetButtonInformation;
            SetButtonInformation(specialOfferBase, specialOfferBase.IsSpecialOffer);
        }

        /// <summary>
        /// Example: with ShowDefaultOffer false and no active offer, discount and timer are shown
        /// and the button is turned off, and the method returns before prices or the end time are
        /// set. With ShowDefaultOffer true and no active offer, the three objects are hidden but
        /// prices and the end time are still filled.
        /// </summary>
        protected virtual void SetButtonInformation(SpecialOfferBase specialOffer, bool isSpecialOffer)
        {
            // Every later step reads this product, not the one ProductId first resolved to.
            IAPProduct = specialOffer.GetProduct();

            //Sets State for Default Offer
            if (ShowDefaultOffer)
            {
                if (DiscountGameObject != null)
                {
                    DiscountGameObject.SetActive(isSpecialOffer);
                }

                if (TimerObject != null)
                {
                    TimerObject.SetActive(isSpecialOffer);
                }

                if (OldPriceObject != null)
                {
                    OldPriceObject.SetActive(isSpecialOffer);
                }
            }
            else
            {
                if (DiscountGameObject != null)
                {
                    DiscountGameObject.SetActive(true);
                }

                if (TimerObject != null)
                {
                    TimerObject.SetActive(true);
                }

                // SetButtonState also adds or removes the purchase listener to match this value.
                SetButtonState(isSpecialOffer && !IAPProduct.IsPurchased);

                if (!isSpecialOffer)
                {
                    return;
                }
            }

            //If IAPProduct is NULL
            if (IAPProduct == null)
            {
                SpecialOfferGameObject.SetActive(false);
                return;
            }

            // The offer's product must be a DefaultProduct; a direct cast of any other product
            // type throws.
            DefaultProduct product = (DefaultProduct)IAPProduct;
            if (product == null)
            {
                return;
            }

            // The offer must be a DailyOffer; its end time feeds the countdown in Update.
            OfferEndTime = ((DailyOffer)specialOffer).GetEndTime();

            if (product != null)
            {
                // The metadata callback goes to SetProductInfo, which fills price and title from
                // the ID tables in IAPButtonDefault.
                product.GetProductMetadata(SetProductInfo);

                // Sets interactability from purchase state directly, whatever ProductPurchaseState
                // is.
                button.Interactable = !product.IsPurchased;

                if (Image != null && product.Sprite != null)
                {
                    Image.sprite = product.Sprite;
                }

                //Sets Old Price
                if (OldPriceObject != null)
                {
                    OldPriceObject.SetActive(true);
                }

                // Example: if the group holds products priced 15, 30 and 60, the 60 product's
                // localized price is shown as the old price. If the offer product is itself the
                // priciest, it shows its own price.
                DefaultProduct newProduct = GetMostExpensiveIAP(product.ProductGroup);
                if (newProduct != null && OldPriceText != null)
                {
                    newProduct.GetProductMetadata(
                        (meta) => { OldPriceText.text = meta.localizedPriceString; }
                        );
                }
            }

            // The discount text is set only when the product also implements ISpecialOffer.
            ISpecialOffer so = IAPProduct as ISpecialOffer;
            if (DiscountText != null && so != null)
            {
                DiscountText.text = so.Discount;
            }
        }

        /// <summary>
        /// Only Hours, Minutes and Seconds are shown, so days drop out: 1 day 2 h 5 min 3 s left
        /// displays 02:05:03.
        /// </summary>
        protected void Update()
        {
            if (TimerText != null)
            {
                TimeSpan remaining = OfferEndTime.Subtract(DateTime.Now);
                if (remaining.Ticks < 0) { remaining = new TimeSpan(); }
                SetTimeText(string.Format("{0:D2}:{1:D2}:{2:D2}", remaining.Hours, remaining.Minutes, remaining.Seconds));
            }
        }

        /// <summary>
        /// Override point for how the countdown string reaches the screen.
        /// </summary>
        protected virtual void SetTimeText(string time)
        {
            TimerText.text = time;
        }

        /// <summary>
        /// The strict comparison against a start of 0 means ties keep the earlier product, and
        /// products priced 0 or less are never picked. It returns null when the group has no
        /// positive-priced DefaultProduct.
        /// </summary>
        protected DefaultProduct GetMostExpensiveIAP(string groupName)
        {
            IAPProduct[] products = IAPManager.Instance.GetProductGroup(groupName);
            DefaultProduct bestProduct = null;
            float bestPrice = 0;

            foreach (var item in products)
            {
                DefaultProduct it = item as DefaultProduct;
                if (it == null)
                {
                    continue;
                }

                if (it.Price > bestPrice)
                {
                    bestPrice = it.Price;
                    bestProduct = it;
                }
            }

            return bestProduct;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer -= SetButtonInformation;
            }
        }

        /// <summary>
        /// Unlike the base, DisableObject keeps the button object active: it only sets
        /// interactability and hides the offer panel for both values. The purchase listener follows
        /// the value as in the base.
        /// </summary>
        public override void SetButtonState(bool value)
        {
            switch (ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    button.Interactable = value;

                    if (SpecialOfferGameObject != null)
                    { SpecialOfferGameObject.SetActive(false); }

                    if (SpecialOfferGameObject == null)
                    { Debug.LogWarning("Special Offer GameObject is NULL"); }
                    break;
                case ButtonState.DisableInteractable:
                    button.Interactable = value;
                    break;
                default:
                    break;
            }

            if (value)
            {
                IAPManager.Instance.OnPurchase.AddListener(OnProductPurchase);
            }
            else
            {
                IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
            }
        }
    }
}
