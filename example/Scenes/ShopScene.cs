/*
 * Builds the shop when the GUI scene loads: a hub button, then a hidden Shop object with one
 * purchase card per pack id, a special-offer card, the free-gold button and a back button. Card
 * gives every card the same setup: its product id, the disabled start state, and title and price
 * labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel.IAP.SpecialOffers.UI;
using WelbeVel.IAP.UI;

namespace Example
{
    /// <summary>
    /// The shop screen of the menu: a card per gold pack, the daily special offer and the
    /// free-money button, opened from the hub.
    /// </summary>
    public static class ShopScene
    {
        /// <summary>
        /// Each id serves both as the card's object name and as its product id.
        /// </summary>
        private static readonly string[] Packs = { "Hardcurrency1", "Hardcurrency2", "Hardcurrency3", "Hardcurrency4", "Hardcurrency5", "Hardcurrency6", "Hardcurrency6_Sale" };

        public static void Register()
        {
            World.AddBuilder("GUI", BuildShop);
        }

        private static void BuildShop(Scene scene)
        {
            Build.MenuButton(GuiScene.Hub, "Shop_BTN", "商店", "Shop");

            GameObject shop = Build.Obj("Shop", GuiScene.Canvas, false);
            GameObject products = Build.Obj("Products", shop);
            foreach (string id in Packs)
            {
                IAPButtonDefault card = Card<IAPButtonDefault>(products, id, id);
                // Each pack card also gets a reward button that calls the card's setBuyProduct.
                Build.Button(card.gameObject, "Reward", "奖励", card.setBuyProduct);
            }

            // Unlike the pack cards, this card's object name and product id differ.
            IAPButtonCurrentSpecialOffer offer = Card<IAPButtonCurrentSpecialOffer>(shop, "SpecialOffer", "DailyOffer");
            offer.DiscountGameObject = Build.Obj("Discount", offer.gameObject);
            offer.DiscountText = Build.Label(offer.DiscountGameObject, "Text");
            offer.OldPriceObject = Build.Obj("OldPrice", offer.gameObject);
            offer.OldPriceText = Build.Label(offer.OldPriceObject, "Text");
            offer.TimerObject = Build.Obj("Timer", offer.gameObject);
            offer.TimerText = Build.Label(offer.TimerObject, "Text");
            offer.SpecialOfferGameObject = Build.Obj("SpecialOfferPanel", offer.gameObject);

            // The free button is set to hard currency.
            Build.UIButton(shop, "FreeMoney_BTN", "免费黄金").gameObject.AddComponent<FreeMoneyButton>().Type = CurrencyType.HardCurrency;
            Build.Back(shop);
        }

        /// <summary>
        /// The constraint lets the special-offer subclass share this setup; T is added to a fresh
        /// UIButton.
        /// </summary>
        private static T Card<T>(GameObject parent, string name, string productId) where T : IAPButtonDefault
        {
            T card = Build.UIButton(parent, name).gameObject.AddComponent<T>();
            card.ProductId = productId;
            // Cards start with interaction disabled.
            card.ProductPurchaseState = IAPButton.ButtonState.DisableInteractable;
            card.TitleText = Build.Label(card.gameObject, "Title");
            card.PriceText = Build.Label(card.gameObject, "Price");
            return card;
        }
    }
}
