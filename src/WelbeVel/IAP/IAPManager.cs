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
            // Exact type match only; subclasses of T are left out.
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
            if (specialOffer.GetType() == typeof(T))
            {
                specialOffers.Add((T)specialOffer);
            }
        }

        return specialOffers.ToArray();
    }
}
}
