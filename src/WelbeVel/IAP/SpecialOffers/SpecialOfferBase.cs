using UnityEngine;
using System.Collections.Generic;
using WelbeVel.IAP.Products;
using System.Linq;

namespace WelbeVel.IAP.SpecialOffers{
/// <summary>
/// Base for special offers that link to a store product and announce new offers through an event.
/// </summary>
public abstract class SpecialOfferBase : ScriptableObject, IProduct{

    [SerializeField]
    protected string id;

    public string ID {
        get { return id; }
        set { id = value; }
    }


    public event OfferEventHandler OnNewOffer{
        add{
            // Adding the same handler twice is ignored, so one offer never fires a handler twice.
            if (onNewOffer == null || !onNewOffer.GetInvocationList().Contains(value)){
                onNewOffer += value;
            }
        }
        remove{
            onNewOffer -= value;
        }

    }

    protected event OfferEventHandler onNewOffer;

    public delegate void OfferEventHandler(SpecialOfferBase specialOffer, bool isSpecialOffer);



    [System.NonSerialized]
    public IAPInfo IAPInfo;

    public abstract bool IsSpecialOffer { get; protected set; }

    public abstract void Initialize();


    protected SpecialOfferBase(){

    }

    #region helpingMethods

    /// <summary>
    /// Determines if the entire group of productIds is disabled
    /// </summary>
    /// <returns><c>true</c> if is product disable the specified ProductIds; otherwise, <c>false</c>.</returns>
    /// <param name="ProductIds">Product identifiers.</param>
    protected bool IsProductDisabled(List<string> ProductIds){
        // A null list counts as disabled, so no offer is shown for it.
        if (ProductIds == null) return true;

        // Stays true only if every id is unknown or already bought.
        bool isProductDisabled = true;

        foreach(string ProductId in ProductIds){
            if (!IsProductDisabled(ProductId) && isProductDisabled){
                isProductDisabled = false;
            }
        }


        return isProductDisabled;
    }

    /// <summary>
    /// Determines if its productId is disabled.
    /// </summary>
    /// <returns><c>true</c> if is product disable the specified productId; otherwise, <c>false</c>.</returns>
    /// <param name="productId">Product identifier.</param>
    protected bool IsProductDisabled(string ProductId){

        // Needs IAPInfo set before it is called, or it throws.
        IAPProduct iapProduct = IAPInfo.GetIAPProduct(ProductId);
        // An id missing from the catalogue counts as disabled.
        if (iapProduct == null) return true;

        return iapProduct.IsPurchased;
    }

    /// <summary>
    /// Calls the new offer event.
    /// </summary>
    /// <param name="specialOffer">Special offer.</param>
    /// <param name="isSpecialOffer">If set to <c>true</c> is special offer.</param>
    protected void CallNewOfferEvent (SpecialOfferBase specialOffer, bool isSpecialOffer){
        if (onNewOffer != null){
            onNewOffer(specialOffer, isSpecialOffer);
        }
    }
    #endregion


    #region methods

    /// <summary>
    /// Gets the product associated with the specialOffer.
    /// </summary>
    /// <returns>The product.</returns>
    public abstract IAPProduct GetProduct();

    public IAPProduct GetProduct<T>() where T : IAPProduct{
        // Throws InvalidCastException if the product is not of type T.
        return (T)GetProduct();
    }

    public virtual void Update(){

    }

    #endregion
}
}
