/*
 * Tests the gem mine in the gold mine screen, and the treasure types that pay currency.
 * OpenBoughtMine tells the store to pay the next purchase and taps Buy. Tests then run game time
 * forward and read the mine panel, GemMineSaveData and the Account. Earned prices the first gems
 * of the saved cycle, so the expected cart values follow whichever gems the save holds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.GemMine;
using WelbeVel.IAP;
using WelbeVel.MiniGames.Treasury;
using Xunit;

namespace Game.Tests
{
    public class GemMineTests : GameTest
    {
        private const string Mine = "Canvas/GoldMine/MineTab/GemMine";

        private void OpenMine()
        {
            StartGame();
            Tap("Canvas/Hub/GoldMine_BTN");
        }

        /// <summary>
        /// Buys the mine with a paid purchase; the open screen shows the mine running.
        /// </summary>
        private void OpenBoughtMine()
        {
            OpenMine();
            StandInStore.PayNextPurchaseForTests();
            // Half a second lets the purchase finish before anything is read.
            Run("tap " + Mine + "/Buy_BTN", "wait 0.5");
        }

        private static int Earned(int gems)
        {
            // Each saved gem is an index into these values; with saved gems [2, 0], Earned(2) is
            // 50 + 10 = 60.
            int[] values = { 10, 25, 50 };
            return GemMineSaveData.Load().Gems.Take(gems).Sum(i => values[i]);
        }

        [Fact]
        public void AnUnboughtMineStaysInactiveWhenTheStoreRefusesThePurchase()
        {
            OpenMine();

            // The store was not told to pay, so the purchase fails and the mine stays inactive,
            // with no time left and Buy still shown.
            string mine = Run("tap " + Mine + "/Buy_BTN", "wait 0.5", "show " + Mine);

            Assert.Contains("State \"<Color=#B40000FF>未激活</Color>\"", mine);
            Assert.Contains("TimeLeft \"--:--:--\"", mine);
            Assert.Contains("Buy_BTN", mine);
            Assert.DoesNotContain("Collect_BTN", mine);
            Assert.False(IAPManager.Instance.GetProduct("GemMine").IsPurchased);
            Assert.False(GemMineSaveData.Load().Active);
        }

        [Fact]
        public void APaidPurchaseMakesTheMineActive()
        {
            OpenBoughtMine();

            string mine = Run("show " + Mine);

            Assert.Contains("State \"<Color=Green>运行中</Color>\"", mine);
            Assert.Contains("TimeLeft \"<Color=Green>23:59:", mine);
            Assert.Contains("Collect_BTN (off)", mine);
            Assert.DoesNotContain("Buy_BTN", mine);
            Assert.True(GemMineSaveData.Load().Active);
        }

        [Fact]
        public void GemsAccrueWithTimeAndCollectingPaysThemAndStartsANewCycle()
        {
            OpenBoughtMine();
            long end = GemMineSaveData.Load().Time;

            // Five hours in one-minute steps puts one gem in the cart and leaves just under 19
            // hours, shown as 18:59 and some seconds.
            Host.Run(5 * 3600f, 60f);
            string mine = Run("show " + Mine);
            Assert.Contains("InCart \"<Color=Green>" + Earned(1) + "/5</Color>\"", mine);
            Assert.Contains("TimeLeft \"<Color=Green>18:5", mine);
            int paid = Earned(1);

            // Collecting pays the cart into gold and into the GemMineCollectedGems count, then
            // starts a new cycle ending later than the first.
            Run("tap " + Mine + "/Collect_BTN");

            Assert.Equal(paid, Account.Instance.HardCurrency);
            Assert.Equal(paid, PlayerPrefs.GetInt("GemMineCollectedGems"));
            GemMineSaveData saved = GemMineSaveData.Load();
            Assert.True(saved.Active);
            Assert.True(saved.Time > end);
            Assert.Contains("InCart \"<Color=#B40000FF>0/5</Color>\"", Run("wait 0.1", "show " + Mine));
        }

        [Fact]
        public void TheCartIsFullAtTheEnd()
        {
            OpenBoughtMine();

            // A full day fills all five gems and ends the cycle, so the mine reads inactive.
            Host.Run(24 * 3600f, 60f);
            string mine = Run("show " + Mine);
            Assert.Contains("InCart \"<Color=Green>" + Earned(5) + "/5</Color>\"", mine);
            Assert.Contains("TimeLeft \"<Color=#B40000FF>00:00:00</Color>\"", mine);
            Assert.Contains("State \"<Color=#B40000FF>未激活</Color>\"", mine);
        }

        [Fact]
        public void ARunningCycleKeepsItsGemsAndEndAcrossARestart()
        {
            OpenBoughtMine();
            GemMineSaveData before = GemMineSaveData.Load();

            // Restart keeps the saves, so the cycle end and gems must match those read before it.
            Restart();
            Tap("Canvas/Hub/GoldMine_BTN");

            GemMineSaveData after = GemMineSaveData.Load();
            Assert.Equal(before.Time, after.Time);
            Assert.Equal(before.Gems, after.Gems);
            Assert.Contains("State \"<Color=Green>运行中</Color>\"", Run("show " + Mine));
        }

        [Fact]
        public void TheGoldMineButtonsSwitchBetweenItsTabs()
        {
            OpenMine();
            Assert.NotNull(Host.Find("Canvas/GoldMine/MineTab"));
            Assert.Null(Host.Find("Canvas/GoldMine/RewardTab"));

            Tap("Canvas/GoldMine/Reward_BTN");
            Assert.Null(Host.Find("Canvas/GoldMine/MineTab"));
            Assert.NotNull(Host.Find("Canvas/GoldMine/RewardTab"));

            Tap("Canvas/GoldMine/Mine_BTN");
            Assert.NotNull(Host.Find("Canvas/GoldMine/MineTab"));
            Assert.Null(Host.Find("Canvas/GoldMine/RewardTab"));
        }

        [Fact]
        public void TreasuresPayTheirValueAsTheyComputeIt()
        {
            StartGame();
            GemTreasure gems = ScriptableObject.CreateInstance<GemTreasure>();
            GoldTreasure gold = ScriptableObject.CreateInstance<GoldTreasure>();

            // AssignValue returns the value it was given; after it the gem amount reads 3, and
            // paying both treasures gives 3 + 250 = 253 gold.
            Assert.Equal(1201, gems.AssignValue(1201));
            gold.AssignValue(250);
            Assert.Equal(3, gems.Amount);
            gems.GetTreasury();
            gold.GetTreasury();
            Assert.Equal(253, Account.Instance.HardCurrency);

            // After 500 the gem amount is 1; Duplicate with the gold treasure returns true and
            // adds its 250, making 251.
            gems.AssignValue(500);
            Assert.Equal(1, gems.Amount);
            Assert.True(gems.Duplicate(gold));
            Assert.Equal(251, gems.Amount);
        }
    }
}
