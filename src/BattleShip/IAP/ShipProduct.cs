/*
 * Unlocks a ship when its purchase completes. It builds default stats, marks them unlocked and
 * saves them as XML under the ship name plus "_Stats". If the "Shop" garage menu exists, it then
 * tells the matching garage item that it was bought.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.Stores;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.Serialize;

namespace BattleShip.IAP
{
    public class ShipProduct : DefaultProduct, ISpecialOffer
    {
        [Header("Ship")]
        public string ShipName;

        /// <summary>
        /// Fixed text for the special-offer interface; it does not depend on the product's price.
        /// </summary>
        public string Discount
        {
            get { return "50%"; }
        }

        protected override void ProductPurchase()
        {
            var stats = CharacterShip.CreateDefaultShipsStats(true);
            stats.Unlocked = true;

            SecurePlayerPrefs.SetString(ShipName + "_Stats", SerializeToString.XmlSerializeToString(stats));
            ZPlayerPrefs.Save();

            var menu = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
            if (menu != null)
            {
                var index = menu.Items.FindIndex(x => x.ShipID == ShipName);
                // FindIndex returns -1 when no item's ShipID equals ShipName; the menu is then
                // left alone, while the saved stats still hold the unlock.
                if(index != -1)
                {
                    menu.ItemPurchased(index);
                    menu.Items[index].ShipStatsChanged();
                }
            }
        }
    }
}
