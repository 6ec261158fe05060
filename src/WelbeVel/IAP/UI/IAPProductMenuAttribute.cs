/*
 * Class attribute storing the product type an IAP button serves and a special-offer flag; the
 * one-argument constructor leaves SpecialOffer false.
 */
using WelbeVel.IAP.Products;
using UnityEngine;

namespace WelbeVel.IAP.UI
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class IAPProductMenuAttribute : System.Attribute
    {
        public readonly System.Type Type;
        public readonly bool SpecialOffer;

        public IAPProductMenuAttribute(System.Type type)
        {
            Type = type;
        }

        public IAPProductMenuAttribute(System.Type type, bool specialOffer)
        {
            Type = type;
            SpecialOffer = specialOffer;
        }
    }
}
