/*
 * Product-name attribute whose constructor fixes the inherited productType to SpecialOfferBase.
 */
using WelbeVel.IAP.SpecialOffers;

namespace WelbeVel.IAP.UI
{
    public class IAPSpecialOfferMenuAttribute : IAPProductsNameAttribute
    {
        public IAPSpecialOfferMenuAttribute()
        {
            productType = typeof(SpecialOfferBase);
        }
    }
}
