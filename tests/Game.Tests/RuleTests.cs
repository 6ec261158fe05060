using UnityEngine;
using WelbeVel.UI;
using Xunit;

namespace Game.Tests {
    public class LevelManagerTests : GameTest {
        private void Complete(int campaign, int mission, int difficulty) {
            EventManager.SetCampain(campaign - 1);
            EventManager.SetMission(mission);
            EventManager.SetDifficulty(difficulty);
            EventManager.MissionComplete();
        }

        [Fact]
        public void OnlyClearingTheHighestUnlockedLevelUnlocksTheNext() {
            StartGame();

            Complete(1, 1, 0);
            Complete(1, 1, 0);
            Assert.Equal(2, LevelManager.Instance.UnlockedLevels);

            Complete(1, 2, 0);
            Assert.Equal(3, LevelManager.Instance.UnlockedLevels);
            Assert.Equal(3, SecurePlayerPrefs.GetInt("completedLevel", 1));
        }

        [Fact]
        public void TheLastLevelOfACampaignRaisesTheDifficultyOfAllItsLevels() {
            StartGame();

            Complete(1, 2, 0);
            Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(2));

            Complete(1, 3, 1);
            foreach (int level in new[] { 1, 2, 3 }) Assert.Equal(2, LevelManager.Instance.GetDifficultyUnlocked(level));
            Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(4));
        }
    }

    public class PurchaseTests : GameTest {
        [Fact]
        public void EnoughOrExactlyEnoughMoneyPays() {
            StartGame();
            Account.Instance.HardCurrency = 100;
            Account.Instance.SoftCurrency = 50;

            Assert.True(Account.Instance.PurchaseItem(40, CurrencyType.HardCurrency));
            Assert.True(Account.Instance.PurchaseItem(50, CurrencyType.SoftCurrency));

            Assert.Equal(60, Account.Instance.HardCurrency);
            Assert.Equal(0, Account.Instance.SoftCurrency);
            Assert.Equal(60, SecurePlayerPrefs.GetInt("HardCurrency", 0));
            Assert.Null(Host.Find("MenuManager/MessageBox"));
        }

        [Fact]
        public void TooLittleMoneyShowsTheMessageBoxAndSpendsNothing() {
            StartGame();
            Account.Instance.HardCurrency = 10;

            Assert.False(Account.Instance.PurchaseItem(11, CurrencyType.HardCurrency));

            Assert.Equal(10, Account.Instance.HardCurrency);
            string box = Run("show MenuManager/MessageBox");
            Assert.Contains("购买失败", box);
            Assert.Contains("没有足够的黄金.", box);
            Tap("MenuManager/MessageBox/OK");
            Assert.Null(Host.Find("MenuManager/MessageBox"));
        }
    }
}
