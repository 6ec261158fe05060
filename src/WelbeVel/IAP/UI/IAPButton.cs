/*
 * Abstract base for a UI element that buys one in-app product when clicked. Awake resolves the
 * product from ProductId through IAPManager. SetProduct, SetButtonState and OnProductPurchase keep
 * IAPManager's shared OnPurchase listener in step with whether the product can still be bought: a
 * true state adds the listener and false removes it. When OnPurchase fires for this button's own
 * product, the overridable ProductPurchase runs. A click sends the product ID to one of two
 * IAPManager buy methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.IAP.Products;
using WelbeVel.UI;


namespace WelbeVel.IAP.UI
{
    [IAPProductMenu(typeof(IAPProduct))]
    [DisallowMultipleComponent]
    public abstract class IAPButton : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
    {
        /// <summary>
        /// Chooses how SetButtonState reacts; in this base only DisableObject does anything beyond
        /// the listener, by activating or deactivating the GameObject.
        /// </summary>
        public ButtonState ProductPurchaseState;

        /// <summary>
        /// An empty id means no product; SetProduct then returns before any lookup.
        /// </summary>
        public string ProductId = string.Empty;

        public IAPProduct IAPProduct { get; protected set; }

        /// <summary>
        /// Looks up the product only if none was assigned earlier, for example by a SetProduct call
        /// before Awake.
        /// </summary>
        protected virtual void Awake()
        {
            if (IAPProduct == null)
            {
                SetProduct(ProductId);
            }
        }

        protected virtual void Start() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        public virtual void SetButtonState(bool value)
        {
            switch (ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    gameObject.SetActive(value);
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

        /// <summary>
        /// Compares by reference, so purchases of other products, or a null product, are ignored.
        /// </summary>
        protected virtual void OnProductPurchase(IAPProduct product)
        {
            if (product == null || IAPProduct == null)
            {
                return;
            }

            if (IAPProduct == product)
            {
                ProductPurchase();
            }
        }

        /// <summary>
        /// The old product's state is turned off first, which removes its listener. A failed lookup
        /// leaves IAPProduct null, and an empty id keeps the old product while ProductId changes.
        /// </summary>
        public virtual void SetProduct(string id)
        {
            if (IAPProduct != null)
            {
                SetButtonState(false);
            }

            ProductId = id;

            if (id == string.Empty)
            {
                return;
            }

            IAPProduct = IAPManager.Instance.GetProduct(id);

            if (IAPProduct != null)
            {
                SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
            }
        }

        /// <summary>
        /// A null argument leaves the previous product assigned after its state was turned off.
        /// </summary>
        public virtual void SetProduct(IAPProduct product)
        {
            if (IAPProduct != null)
            {
                SetButtonState(false);
            }

            if (product == null)
            {
                return;
            }

            ProductId = product.ID;
            IAPProduct = product;

            if (IAPProduct != null)
            {
                SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
            }
        }

        public virtual void ProductPurchase() { }

        public enum ButtonState
        {
            None,
            DisableObject,
            DisableInteractable
        }

        /// <summary>
        /// The two first Hardcurrency IDs are bought through BuyProduct, and every other ID goes
        /// through BuyProduct1.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("购买:" + (IAPProduct != null ? IAPProduct.ID : string.Empty));

            if (IAPProduct != null)
            {
                if(IAPProduct.ID=="Hardcurrency1" || IAPProduct.ID == "Hardcurrency2" )
                {
                    IAPManager.Instance.BuyProduct(IAPProduct.ID);
                }
                else
                {
                    IAPManager.Instance.BuyProduct1(IAPProduct.ID);
                }
          

            }
        }
        /// <summary>
        /// Shows an Okay message box through MenuManager whose callback buys through BuyProduct1;
        /// IAPProduct must be set by then.
        /// </summary>
        public void setBuyProduct()
        {
            MenuManager.Instance.MessageBox("亲爱的团长~点击安装或者观看完整视频广告获得丰厚金币奖励哦!", "奖励", MessageType.Okay, setBuyProduct1,null);

        }
        public void setBuyProduct1()
        {
            IAPManager.Instance.BuyProduct1(IAPProduct.ID);
        }
        

        public virtual void OnDestroy()
        {
            IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
        }
    }

}
