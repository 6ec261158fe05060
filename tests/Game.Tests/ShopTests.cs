/*
 * Drives the in-game shop: product cards, purchases through IAPManager, ad buttons, and the daily
 * special offer. OpenShop starts the game and then collects every Unity log message. Results that
 * have no UI effect, like a declined payment or a platform ad call, are checked as exact log
 * lines. A purchase is declined unless StandInStore.PayNextPurchaseForTests was called first. A
 * paid one credits the pack, marks the product purchased, and saves an IAPProduct_ flag that
 * survives Restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.IAP;
using WelbeVel.Serialize;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Filled by the log handler added in OpenShop, so it holds only messages sent after
        /// start-up.
        /// </summary>
        private readonly List<string> log = new List<string>();

        private void OpenShop()
        {
            StartGame();
            Application.logMessageReceived += (text, stack, type) => log.Add(text);
            Tap("Canvas/Hub/Shop_BTN");
        }

        [Fact]
        public void EachCardShowsTheTitleAndPriceOfItsPack()
        {
            OpenShop();

            string shop = Run("show Canvas/Shop/Products");

            // Line endings are reduced to \n so the nested card text can be matched with its
            // four-space indent on any platform.
            Assert.Contains("Hardcurrency3\n    Title \"少许黄金\"\n    Price \"价格：15元\"", shop.Replace("\r", ""));
            Assert.Contains("Hardcurrency1\n    Title \"免费黄金\"\n    Price \"免费获得\"", shop.Replace("\r", ""));
        }

        [Fact]
        public void AnUnpaidPurchaseChangesNothing()
        {
            OpenShop();

            Run("tap Canvas/Shop/Products/Hardcurrency3", "wait 0.5");

            // No payment was marked, so the store declines: no gold is credited, nothing counts as
            // purchased, and no flag is saved.
            Assert.Contains("IAP: purchase Hardcurrency3 failed: PaymentDeclined", log);
            Assert.Equal(0, Account.Instance.HardCurrency);
            Assert.False(IAPManager.Instance.GetProduct("Hardcurrency3").IsPurchased);
            Assert.Equal(0, PlayerPrefs.GetInt("IAPProduct_Hardcurrency3", 0));
        }

        [Fact]
        public void APaidPurchasePaysTheAmountOfThePackAndIsSaved()
        {
            OpenShop();
            StandInStore.PayNextPurchaseForTests();

            Run("tap Canvas/Shop/Products/Hardcurrency3", "wait 0.5");

            // Pack 3 pays 150 gold, and its card is turned off once bought. Both the gold and the
            // purchased state are still there after Restart.
            Assert.Equal(150, Account.Instance.HardCurrency);
            Assert.Contains("Hardcurrency3 (off)", Run("show Canvas/Shop/Products"));
            Restart();
            Assert.Equal(150, Account.Instance.HardCurrency);
            Assert.True(IAPManager.Instance.GetProduct("Hardcurrency3").IsPurchased);
        }

        [Fact]
        public void TheRewardMessageBoxGoesOnToThePurchaseOnOk()
        {
            OpenShop();
            StandInStore.PayNextPurchaseForTests();

            // The Reward child opens a message box before any purchase, so gold is still 0. OK
            // then continues to the purchase, which pays pack 4's 350 gold and closes the box.
            string box = Run("tap Canvas/Shop/Products/Hardcurrency4/Reward", "show MenuManager/MessageBox");
            Assert.Contains("Title \"奖励\"", box);
            Assert.Contains("亲爱的团长~点击安装或者观看完整视频广告获得丰厚金币奖励哦!", box);
            Assert.Equal(0, Account.Instance.HardCurrency);

            Run("tap MenuManager/MessageBox/OK", "wait 0.5");

            Assert.Null(Host.Find("MenuManager/MessageBox"));
            Assert.Equal(350, Account.Instance.HardCurrency);
        }

        [Fact]
        public void TheFreeMoneyButtonPaysItsAmountAfterTheRewardedAd()
        {
            OpenShop();

            Run("tap Canvas/Shop/FreeMoney_BTN");

            // The free money button goes through the rewarded ad call, credits 5 gold, and the hub
            // updates to show it.
            Assert.Contains("AndroidJava com.unity3d.player.UnityPlayer.currentActivity.showRewardedAd()", log);
            Assert.Equal(5, Account.Instance.HardCurrency);
            Assert.Contains("Gold \"5\"", Run("show Canvas/Hub"));
        }

        [Fact]
        public void InterstitialAdsAskedOfIAPManagerReachTheAdHandler()
        {
            OpenShop();

            IAPManager.Instance.ShowInterstitialAd();
            IAPManager.Instance.ShowInterstitialAd1();

            Assert.Contains("执行到 AdMobHandler::ShowInterstitialAd", log);
            Assert.Contains("AndroidJava com.unity3d.player.UnityPlayer.currentActivity.showInterstitialAd1()", log);
        }

        /// <summary>
        /// The two arrays are paired by index. Ships[i] is the offer's product id, and buying it
        /// unlocks the vehicle whose stats are saved under Tanks[i] + "_Stats".
        /// </summary>
        private static readonly string[] Ships = { "DWN.016-ELM", "978-AZQEE_Red_Sun", "Babylon", "Archangel" };
        private static readonly string[] Tanks = { "German_Tiger", "Russian_IS2", "German_KingTiger", "German_Maus" };

        private static int Today()
        {
            // Picks today's pair from the day of the year modulo 4; for example, day 45 gives 45 %
            // 4 = 1, the second entry of each array.
            return System.DateTime.Today.DayOfYear % Ships.Length;
        }

        private static string Timer()
        {
            return Host.Find("Canvas/Shop/SpecialOffer/Timer/Text").GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void TheSpecialOfferShowsDiscountOldPriceAndTheTimeLeftCountingDown()
        {
            // Pack 6's price is set before the shop opens so the offer card can show it as the old
            // price next to a 50% discount.
            StandInStore.LocalizedPrices["Hardcurrency6"] = "¥100.00";
            OpenShop();

            string offer = Run("show Canvas/Shop/SpecialOffer");
            Assert.Contains("Discount\n    Text \"50%\"", offer.Replace("\r", ""));
            Assert.Contains("OldPrice\n    Text \"¥100.00\"", offer.Replace("\r", ""));
            Assert.DoesNotContain("SpecialOffer (off)", offer);
            System.TimeSpan left = System.TimeSpan.Parse(Timer());
            // The timer shows the time left until midnight. It must match that span to within −1
            // to +2 seconds of the check.
            Assert.InRange((System.DateTime.Today.AddDays(1) - System.DateTime.Now - left).TotalSeconds, -1, 2);

            // The thread sleeps in real time because the countdown follows the system clock, not
            // game frames. One Step then redraws it with a smaller value.
            System.Threading.Thread.Sleep(1100);
            Host.Step();
            Assert.True(System.TimeSpan.Parse(Timer()) < left);

            Run("tap Canvas/Shop/SpecialOffer", "wait 0.5");
            Assert.Contains("IAP: purchase " + Ships[Today()] + " failed: PaymentDeclined", log);
        }

        [Fact]
        public void TheDailyOfferEndsOnceItsShipIsBought()
        {
            // Marking today's ship as bought before start-up hides the offer.
            PlayerPrefs.SetInt("IAPProduct_" + Ships[Today()], 1);
            OpenShop();

            Assert.Contains("SpecialOffer (off)", Run("show Canvas/Shop"));
        }

        [Fact]
        public void APaidOfferUnlocksItsShipFullyUpgraded()
        {
            OpenShop();
            StandInStore.PayNextPurchaseForTests();

            Run("tap Canvas/Shop/SpecialOffer", "wait 0.5");

            // A paid offer saves the paired vehicle's stats as unlocked, with every upgrade at
            // Account.MaxUpgradeLevel.
            ShipStats stats = SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString(Tanks[Today()] + "_Stats"));
            Assert.True(stats.Unlocked);
            Assert.All(stats.Upgrades, upgrade => Assert.Equal(Account.MaxUpgradeLevel, upgrade.Level));
            Assert.True(IAPManager.Instance.GetProduct(Ships[Today()]).IsPurchased);
            Assert.Contains("SpecialOffer (off)", Run("show Canvas/Shop"));
        }

        [Theory]
        [InlineData("Hardcurrency1", 1, 0)]
        [InlineData("Hardcurrency2", 0, 1)]
        [InlineData("Hardcurrency3", 150, 0)]
        [InlineData("Hardcurrency4", 350, 0)]
        [InlineData("Hardcurrency5", 750, 0)]
        [InlineData("Hardcurrency6", 1200, 0)]
        [InlineData("Hardcurrency6_Sale", 1200, 0)]
        public void EachPackPaysByItsId(string id, int gold, int cash)
        {
            StartGame();

            // Calls the product's purchase handler directly, with no store, so each row checks
            // only the payout by id. Pack 2 pays cash instead of gold, and the _Sale id pays the
            // same as pack 6.
            IAPManager.Instance.GetProduct(id).OnProductPurchase();

            Assert.Equal(gold, Account.Instance.HardCurrency);
            Assert.Equal(cash, Account.Instance.SoftCurrency);
            Assert.Equal(1, PlayerPrefs.GetInt("IAPProduct_" + id, 0));
        }
    }
}
