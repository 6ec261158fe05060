using UnityEngine.Purchasing;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.Stores
{
    /// <summary>
    /// A product's own id in each store, as the store set-up takes it.
    /// </summary>
    public static class StoreIds
    {
        public static IDs Of(IAPProduct product)
        {
            IDs ids = new IDs();
            foreach (PlatformId platformId in product.platformIds)
            {
                ids.Add(platformId.Id, platformId.Platform.ToString());
            }
            return ids;
        }
    }
}
