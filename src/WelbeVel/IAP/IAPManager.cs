/*
 * Wires Unity IAP to product assets. IAPInfo, a ScriptableObject loaded from a Resources folder,
 * lists the products and special offers. IAPManager reads it in Ini, registers each product ID
 * with the store and starts initialisation. Once the store calls OnInitialized, each product gets
 * its store Product, products and offers are initialised, and offers are then ticked every frame.
 * A completed purchase runs the product's payout, logs analytics and fires OnPurchase. The three
 * UnityEvent subclasses are serializable so they can appear in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;
using System.Linq;
using UnityEngine.Events;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP{

[Serializable]
public class OnProductPurchaseEvent : UnityEvent<IAPProduct>{
    
}

[Serializable]
public class OnFailPurchaseProductEvent : UnityEvent<string, IAPProduct>{
    
    
}
[Serializable]
public class OnInitializeFailEvent : UnityEvent<string> {


}

}
namespace WelbeVel.IAP
{
[Serializable]
public class IAPInfo : ScriptableObject{
    /// <summary>
    /// The asset must sit at Resources/WelbeVel/IAP under SavePath for LoadIAPInfo to find it; a
    /// missing or differently typed asset gives null.
    /// </summary>
    public const string FileName = "IAP";
    public const string SavePath = "Assets/Resources/WelbeVel/";

    public bool ShowDebugLogs = false;
    public bool TestMode = false;

    public IAPProduct[] IAPProducts = new IAPProduct[0];
    public SpecialOffers.SpecialOfferBase[] SpecialOffers = new SpecialOffers.SpecialOfferBase[0];


    public static IAPInfo LoadIAPInfo(){
        return Resources.Load("WelbeVel/" + FileName, typeof(IAPInfo)) as IAPInfo;
    }

    public IAPProduct GetIAPProduct(string id){
        if (IAPProducts == null) return null;
        // Returns the first product with that ID, or null when none matches.
        return Array.Find(IAPProducts, a => a.ID == id);
    }

    public IAPProduct[] GetProductGroup(string groupName){
        if (IAPProducts == null) return null;
        return Array.FindAll(IAPProducts, a => a.ProductGroup == groupName);
    }

    public T[] GetIAPProducts<T>() where T : IAPProduct
    {
        if (IAPProducts == null) return null;

        List<T> iapProducts = new List<T>();

        foreach (IAPProduct iapProduct in IAPProducts){
            // The type must match exactly, so subclasses of T are left out:
            // GetIAPProducts<IAPProduct>() returns an empty array because every element is of a
            // derived type.
            if (iapProduct.GetType() == typeof(T))
            {
                iapProducts.Add((T)iapProduct);
            }
        }

        return iapProducts.ToArray();
    }

    public SpecialOffers.SpecialOfferBase GetSpecialOffer(string id){
        if (SpecialOffers == null) return null;
        return Array.Find(SpecialOffers, a => a.ID == id);
    }

    public T[] GetSpecialOffers<T>() where T : SpecialOffers.SpecialOfferBase
    {
        if (SpecialOffers == null) return null;

        List<T> specialOffers = new List<T>();

        foreach (SpecialOffers.SpecialOfferBase specialOffer in SpecialOffers){
            // Same exact-type rule as in GetIAPProducts.
            if (specialOffer.GetType() == typeof(T))
            {
                specialOffers.Add((T)specialOffer);
            }
        }

        return specialOffers.ToArray();
    }
}
}
namespace WelbeVel.IAP
{
    /// <summary>
    /// The in-app store and the ads: sets up the store with the IAPInfo's products, buys them and
    /// has the products pay out, drives the special offers, and passes ad requests to AAdsHandler.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>, IStoreListener {
        /// <summary>
        /// Invoked after the product's payout and the analytics event.
        /// </summary>
        public OnProductPurchaseEvent OnPurchase = new OnProductPurchaseEvent();

        private IAPInfo iapInfo;
        private IStoreController storeController;

        /// <summary>
        /// Order matters: products are added to the builder before UnityPurchasing.Initialize, and
        /// each offer gets IAPInfo before it can be initialised or updated.
        /// </summary>
        protected override void Ini() {
            iapInfo = IAPInfo.LoadIAPInfo();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (IAPProduct product in iapInfo.IAPProducts) {
                builder.AddProduct(product.ID, product.productType, Stores.StoreIds.Of(product));
            }
            foreach (SpecialOffers.SpecialOfferBase offer in iapInfo.SpecialOffers) {
                offer.IAPInfo = iapInfo;
            }
            UnityPurchasing.Initialize(this, builder);
        }

        private void Update() {
            // Offers are not updated until OnInitialized has stored the controller.
            if (storeController == null) return;
            foreach (SpecialOffers.SpecialOfferBase offer in iapInfo.SpecialOffers) {
                offer.Update();
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            storeController = controller;
            foreach (IAPProduct product in iapInfo.IAPProducts) {
                // Binds the store's Product so IsPurchased can read its receipt; WithID gives null
                // for an ID the store does not know.
                product.product = controller.products.WithID(product.ID);
                product.Initialize();
            }
            foreach (SpecialOffers.SpecialOfferBase offer in iapInfo.SpecialOffers) {
                offer.Initialize();
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.LogWarning("IAP: the store did not initialise: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
            // The purchased ID is looked up in the same IAPInfo the products were registered from
            // in Ini.
            IAPProduct product = GetProduct(e.purchasedProduct.definition.id);
            product.OnProductPurchase();
            AnalyticsFacilitator.LogPurchase(product.ID);
            OnPurchase.Invoke(product);
            // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
            Debug.Log("IAP: purchase " + (product == null ? "" : product.definition.id) + " failed: " + reason);
            // A null product skips the lookup, and only products found in IAPInfo get the failure
            // callback.
            IAPProduct iapProduct = product == null ? null : GetProduct(product.definition.id);
            if (iapProduct != null) iapProduct.OnFailPurchaseProductEvent(reason.ToString());
        }

        public IAPProduct GetProduct(string id) {
            return iapInfo.GetIAPProduct(id);
        }

        public IAPProduct[] GetProductGroup(string groupName) {
            return iapInfo.GetProductGroup(groupName);
        }

        public SpecialOffers.SpecialOfferBase GetSpecialOffer(string id) {
            return iapInfo.GetSpecialOffer(id);
        }

        public void BuyProduct(string id) {
            // Before initialisation, a purchase request is only logged and then dropped.
            if (storeController == null) {
                Debug.LogWarning("IAP: the store is not ready to buy " + id);
                return;
            }
            storeController.InitiatePurchase(id);
        }

        /// <summary>
        /// The way the shop's paid packs go; they are bought like any other product.
        /// </summary>
        public void BuyProduct1(string id) {
            BuyProduct(id);
        }

        public void ShowInterstitialAd() {
            AAdsHandler.Instance.ShowInterstitialAd();
        }

        public void ShowInterstitialAd1() {
            AAdsHandler.Instance.ShowInterstitialAd("1");
        }

        public void ShowRewardedVideoAds() {
            AAdsHandler.Instance.ShowRewardedVideoAds();
        }

        /// <summary>
        /// The ad handler plays the video to its end and sends no result back, so the reward
        /// follows the show.
        /// </summary>
        public void ShowRewardedVideoAds(Action onRewarded) {
            ShowRewardedVideoAds();
            onRewarded();
        }
    }
}
