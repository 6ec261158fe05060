/*
 * Adds the configured Amount of soft currency to the account singleton when this product's
 * purchase completes; an Amount of zero adds nothing.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.Stores;

namespace BattleShip.IAP
{
    public class SoftCurrencyProduct : DefaultProduct
    {
        [Header("Money")]
        public int Amount;

        protected override void ProductPurchase()
        {
            Singleton<Account>.Instance.SoftCurrency += Amount;
        }
    }
}
