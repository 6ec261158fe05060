using System;
using System.Collections.Generic;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.SpecialOffers
{
    /// <summary>
    /// An offer that puts one of its products on sale each day, until local midnight; a bought
    /// product ends the offer for that day.
    /// </summary>
    public class DailyOffer : SpecialOfferBase
    {
        public List<string> ProductIds = new List<string>();

        private string productId;
        private DateTime endTime;

        public override bool IsSpecialOffer { get; protected set; }

        public override void Initialize()
        {
            NewOffer();
        }

        public override IAPProduct GetProduct()
        {
            return IAPInfo.GetIAPProduct(productId);
        }

        public DateTime GetEndTime()
        {
            return endTime;
        }

        public override void Update()
        {
            if (DateTime.Now >= endTime)
            {
                NewOffer();
            }
        }

        private void NewOffer()
        {
            endTime = DateTime.Today.AddDays(1);
            productId = ProductIds.Count == 0 ? null : ProductIds[DateTime.Today.DayOfYear % ProductIds.Count];
            IsSpecialOffer = !IsProductDisabled(productId);
            CallNewOfferEvent(this, IsSpecialOffer);
        }
    }
}
