/*
 * Credits the player's account when a currency purchase completes. The ProductPurchase override
 * picks the reward by comparing ProductId with fixed strings: Hardcurrency2 adds one unit of soft
 * currency, and every other ID adds the hard-currency amount that GetAmount maps from the ID.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.Stores;

namespace BattleShip.IAP
{
    public class HardCurrencyProduct : DefaultProduct
    {
        [Header("Money")]
        public int Amount;

       

        protected override void ProductPurchase()
        {
            bool result1 = ProductId == "Hardcurrency2";
            if (result1)
            {
                // Hardcurrency2 never reaches GetAmount, so it grants no hard currency.
                buySoftCurrency();
            }
            else 
            {
                Singleton<Account>.Instance.HardCurrency += GetAmount();
            }
        }

        private void buySoftCurrency()
        {
            Singleton<Account>.Instance.SoftCurrency ++;
        }

        /// <summary>
        /// 判断是否购买特惠价格
        /// </summary>
        /// <returns></returns>
        private int GetAmount()
        {
            // Tests the IDs in turn and returns on the first match. Hardcurrency6 and
            // Hardcurrency6_Sale both grant 1200, and any ID not listed falls through to the
            // default of 1.
            int result = 1;
            bool isEq = ProductId == "Hardcurrency3";
            if (isEq)
            {
                result = 150;
                return result;
            }

            isEq = ProductId == "Hardcurrency4";
            if (isEq)
            {
                result = 350;
                return result;
            }

            isEq = ProductId == "Hardcurrency5";
            if (isEq)
            {
                result = 750;
                return result;
            }

            isEq = ProductId == "Hardcurrency6";
            if (isEq)
            {
                result = 1200;
                return result;
            }

            isEq = ProductId == "Hardcurrency6_Sale";
            if (isEq)
            {
                result = 1200;
                return result;
            }



            return result;
        }
    }
}
