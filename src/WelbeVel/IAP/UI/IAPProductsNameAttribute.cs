using UnityEngine;

namespace WelbeVel.IAP.UI
{
    /// <summary>
    /// Marks a string field that holds the id of an IAP product of productType (any product
    /// unless a subclass narrows it).
    /// </summary>
    public class IAPProductsNameAttribute : PropertyAttribute
    {
        protected System.Type productType = typeof(Products.IAPProduct);
    }
}
