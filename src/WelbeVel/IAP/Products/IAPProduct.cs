/*
 * Base asset for a purchasable product. It holds the store ID, an optional group and the product
 * type, and receives its store Product after initialisation. IsPurchased trusts a store receipt
 * for non-consumables; otherwise it reads a PlayerPrefs flag shared by the group, or kept per ID
 * when there is no group. OnProductPurchase runs the subclass payout and then sets that flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.Products{

[System.Serializable]
public abstract class IAPProduct : ScriptableObject, IProduct
{
    [SerializeField, Header("Product")] protected string ProductId;

    public string ID{
        get { return ProductId; }
        set { ProductId = value; }
    }

    [SerializeField]
    protected string productGroup;
    public string ProductGroup{
        get { return productGroup; }
        set { productGroup = value; }
    }

    [Header("PlatformID")]
    public string GlobalPlatformId;
    public PlatformId[] platformIds;


    [Header("Product Type")]
    public ProductType productType = ProductType.Consumable;

    [System.NonSerialized]
    public Product product;

    /// <summary>
    /// Whether this product is Purchased.
    /// </summary>
    public virtual bool IsPurchased{
        get
        {
            if (product != null && productType != ProductType.Consumable && product.hasReceipt)
            {

                return true;
            }
            // An empty group keys the flag by ID, as IAPProduct_ plus the ID; otherwise every
            // product of the group shares one key, so buying one marks them all purchased.
            if (ProductGroup == string.Empty){
                return PlayerPrefs.GetInt("IAPProduct_" + ProductId, 0) == 1;
            }else{
                return PlayerPrefs.GetInt("IAPProduct_" + ProductGroup, 0) == 1;

            }
        }
        set
        {
            if (ProductGroup == string.Empty){
                PlayerPrefs.SetInt("IAPProduct_" + ProductId, value? 1:0);
            }else{
                PlayerPrefs.SetInt("IAPProduct_" + ProductGroup, value? 1:0);
            }
        }       
    }

    protected abstract void ProductPurchase();

    public void OnProductPurchase()
    {
        ProductPurchase();
        // Consumables are flagged as well, so their IsPurchased reads true after the first
        // purchase.
        IsPurchased = true;
    }


    public virtual void GetProductMetadata(System.Action<ProductMetadata> callback){
    }

    public void OnFailPurchaseProductEvent(string errorMessage)
    {
        FailPurchaseProductEvent(errorMessage);
    }

    public virtual void Initialize(){}

    protected virtual void FailPurchaseProductEvent(string errorMessage)
    {
        
    }
}
}
