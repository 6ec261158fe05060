/*
 * Concrete purchase button that drives a UIButton and fills price, title and image for its
 * product. Awake fetches the UIButton before base Awake, so SetButtonState calls made during
 * product lookup can use it. Price and title come from fixed ID-to-text tables in GetPrice and
 * GetName, keyed by the product ID rather than by the store metadata. On enable it reapplies the
 * purchase state and hides any active object named "Lable (3)" under the parent. On disable it
 * drops the purchase listener.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelbeVel.IAP.Products;
using WelbeVel.UI;

namespace WelbeVel.IAP.UI
{
    [IAPProductMenu(typeof(DefaultProduct))]
    [RequireComponent(typeof(UIButton))]
    public class IAPButtonDefault : IAPButton
    {
        /// <summary>
        /// Filled in Awake from the required UIButton; SetButtonState writes its Interactable flag.
        /// </summary>
        protected UIButton button;

        [Header("IAP Info")]
        public Text PriceText;
        public Text TitleText;
        public Text DescriptionText;
        public Image Image;        
        /// <summary>
        /// Order matters: base Awake can reach SetButtonState, which touches button, so button must
        /// be set first.
        /// </summary>
        protected override void Awake()
        {
            button = GetComponent<UIButton>();
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (IAPProduct != null)
            {
                // Reapplies the purchase state every time the button becomes active.
                SetButtonState(!IAPProduct.IsPurchased);

                if (!IAPProduct.IsPurchased)
                {
                    IAPManager.Instance.OnPurchase.AddListener(OnProductPurchase);
                }
            }
            GetAllChildren();
        }        

        protected override void OnDisable()
        {
            base.OnDisable();
            IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
        }

        /// <summary>
        /// A failed lookup leaves IAPProduct null; casting null gives null, so SetButtonInfo simply
        /// returns.
        /// </summary>
        public override void SetProduct(string id)
        {
            base.SetProduct(id);

            if (id == string.Empty)
            {
                return;
            }

            SetButtonInfo();
        }

        public override void SetProduct(IAPProduct product)
        {
            base.SetProduct(product);

            if (product == null)
            {
                return;
            }

            SetButtonInfo();
        }
        protected virtual void SetButtonInfo()
        {
            DefaultProduct product = (DefaultProduct)IAPProduct;

            if (product == null)
            {
                return;
            }

            product.GetProductMetadata(SetProductInfo);

            if (Image != null && product.Sprite != null)
            {
                Image.sprite = product.Sprite;
            }
        }
        /// <summary>
        /// Price and title texts are chosen by IAPProduct.ID from the tables below.
        /// </summary>
        public virtual void SetProductInfo(ProductMetadata metadata)
        {
            if (PriceText != null)
            {
                PriceText.text = GetPrice(IAPProduct.ID);
            }

            if (TitleText != null)
            {
                TitleText.text = GetName(IAPProduct.ID);
            }

            if (DescriptionText != null)
            {
                DescriptionText.text = "123";
            }
        }
        /// <summary>
        /// Returns the fixed label for a known ID, or an empty string after logging the unknown ID.
        /// Hardcurrency1 and Hardcurrency2 share one label, as do Hardcurrency6 and
        /// Hardcurrency6_Sale.
        /// </summary>
        public string GetPrice(string _id)
        {            
            string price = "";

            if (_id == "Hardcurrency1")
            {
                price += "免费获得";
            }
            else if (_id == "Hardcurrency2")
            {
                price += "免费获得";             
                
            }
            else if (_id == "Hardcurrency3")
            {
                price += "价格：15元";
                
            }
            else if (_id == "Hardcurrency4")
            {
                price += "价格：30元"; 
                
            }
            else if (_id == "Hardcurrency5")
            {
                price += "价格：60元"; 
                
            }
            else if (_id == "Hardcurrency6")
            {
                price += "价格：100元"; 
                
            }

            else if (_id == "Hardcurrency6_Sale")
            {
                price += "价格：100元"; 
            }

            else if (_id == "DWN.016-ELM")
            {
                price += "价格：50元"; 
                
            }
            else if (_id == "978-AZQEE_Red_Sun")
            {
                price += "价格：55元"; 
            }
            else if (_id == "Babylon")
            {
                price += "价格：80元"; 
            }
            else if (_id == "Archangel")
            {
                price += "价格：88元"; 
            }
            else
            {
                Debug.Log("位置商品:" + _id);
            }

            return price;
        }

        /// <summary>
        /// Only the Hardcurrency IDs have names; any other ID yields an empty string with no log.
        /// </summary>
        public string GetName(string _id)
        {
            string idName = "";

            if (_id == "Hardcurrency1")
            {
                idName += "免费黄金";
            }
            else if (_id == "Hardcurrency2")
            {
                idName += "免费钱";
              
            }
            else if (_id == "Hardcurrency3")
            {
                idName += "少许黄金"; 
            }
            else if (_id == "Hardcurrency4")
            {
                idName += "一些黄金"; 
            }
            else if (_id == "Hardcurrency5")
            {
                idName += "一堆黄金"; 
            }
            else if (_id == "Hardcurrency6")
            {
                idName += "黄金箱子"; 
            }
            else if (_id == "Hardcurrency6_Sale")
            {
                idName += "黄金箱子"; 
            }

            return idName;            
        }

        /// <summary>
        /// Needs a parent transform. GetComponentsInChildren without an argument skips inactive
        /// objects, so only active matches are hidden.
        /// </summary>
        private void GetAllChildren()
        {
            Transform[] children = transform.parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < children.Length; i++)
            {

                if (children[i].name == "Lable (3)")
                {
                    children[i].gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Once the product counts as purchased this passes false, which disables the button and
        /// removes the listener.
        /// </summary>
        public override void ProductPurchase()
        {
            if (IAPProduct != null)
            {
                SetButtonState(!IAPProduct.IsPurchased);
            }
        }        

        /// <summary>
        /// With DisableObject, deactivating the object also triggers OnDisable, which removes the
        /// listener as well.
        /// </summary>
        public override void SetButtonState(bool value)
        {            
            switch (ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    button.Interactable = value;
                    gameObject.SetActive(value);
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
