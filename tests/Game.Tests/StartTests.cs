/*
 * Covers start-up and saved state, plus the level and purchase rules the menus rely on. The tests
 * check the text output of show and the one-line errors of Run, values kept across Restart, and a
 * mission's scene loading and return to the menu. LevelManagerTests checks unlocking by completing
 * missions through EventManager. PurchaseTests checks Account.PurchaseItem at, above and below the
 * price.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void ShowPrintsTheHubWithTheLoadedCurrenciesAndUnknownCommandsAndPathsSayOneLine()
        {
            // Currencies written before StartGame are read at start-up. Cash is shown with a
            // thousands separator, so 4500 becomes "$4,500".
            PlayerPrefs.SetInt("HardCurrency", 120);
            PlayerPrefs.SetInt("SoftCurrency", 4500);
            StartGame();

            string hub = Run("show Canvas/Hub");

            Assert.Contains("Gold \"120\"", hub);
            Assert.Contains("Cash \"$4,500\"", hub);
            Assert.False(Host.Find("LoadingScreen/OverLay") != null, "the loading overlay is hidden once the menu is up");
            // An unknown command returns a single line, and a path with no active object gives the
            // same message for both tap and show.
            Assert.Equal(1, Run("fly away").Trim().Split('\n').Length);
            Assert.Contains("No active object at Canvas/Nowhere", Run("tap Canvas/Nowhere"));
            Assert.Contains("No active object at Canvas/Nowhere", Run("show Canvas/Nowhere"));
        }

        [Fact]
        public void SavedValuesAreThereOnTheNextStart()
        {
            StartGame();
            Account.Instance.HardCurrency = 75;
            Account.Instance.SoftCurrency = 900;
            Account.Instance.RotateSensitivity = 0.8f;
            Account.Instance.MovementControls = ThrottleType.Paddels;
            EventManager.SetCampain(0);
            EventManager.SetMission(1);
            EventManager.SetDifficulty(0);
            // Completing campaign index 0, mission 1, on difficulty 0 unlocks level 2 and marks
            // level 1 done. Restart must reload that along with the account values.
            EventManager.MissionComplete();

            Restart();

            Assert.Equal(75, Account.Instance.HardCurrency);
            Assert.Equal(900, Account.Instance.SoftCurrency);
            Assert.Equal(0.8f, Account.Instance.RotateSensitivity);
            Assert.Equal(ThrottleType.Paddels, Account.Instance.MovementControls);
            Assert.Equal(2, LevelManager.Instance.UnlockedLevels);
            Assert.True(LevelManager.IsLevelCompleted(1, 0));
        }

        [Fact]
        public void AMissionLoadsItsScenesAndStartsFromTheLoadingScreen()
        {
            StartGame();
            bool started = false;
            // OnDoneHandler fires on the start tap, not when loading ends.
            LoadInScenes.OnDoneHandler += () => started = true;
            EventManager.SetCampain(0);
            EventManager.SetMission(2);

            LoadInScenes.Instance.StartScenes();
            Host.Run(1f);

            // The mission loads five scenes in place of the menu scene. It waits on the loading
            // text with the time scale at 0 until the start tap.
            foreach (string scene in new[] { "Level_Scene", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission2" }) Assert.True(Loaded(scene), scene);
            Assert.False(Loaded("GUI"));
            Assert.Contains("准备完毕", Run("show LoadingScreen/OverLay/LoadingText"));
            Assert.Equal(0f, Time.timeScale);

            Tap("LoadingScreen/OverLay/StartBattle");

            Assert.True(started);
            Assert.Null(Host.Find("LoadingScreen/OverLay"));
            Assert.Equal(1f, Time.timeScale);

            // LoadMenu brings back the menu scene and unloads the mission's scenes.
            EventManager.LoadMenu();
            Host.Run(1f);

            Assert.True(Loaded("GUI"));
            Assert.False(Loaded("Mission2"));
            Assert.False(Loaded("Essentials"));
            Assert.NotNull(Host.Find("Canvas/Hub/Gold"));
        }
    }

    public class LevelManagerTests : GameTest
    {
        private void Complete(int campaign, int mission, int difficulty)
        {
            // Takes a 1-based campaign number and passes it to SetCampain as a 0-based index.
            EventManager.SetCampain(campaign - 1);
            EventManager.SetMission(mission);
            EventManager.SetDifficulty(difficulty);
            EventManager.MissionComplete();
        }

        [Fact]
        public void OnlyClearingTheHighestUnlockedLevelUnlocksTheNext()
        {
            StartGame();

            Complete(1, 1, 0);
            // Completing level 1 again does not unlock more, so only the highest unlocked level
            // advances the count. Completing level 2 raises it to 3 and saves it under
            // completedLevel.
            Complete(1, 1, 0);
            Assert.Equal(2, LevelManager.Instance.UnlockedLevels);

            Complete(1, 2, 0);
            Assert.Equal(3, LevelManager.Instance.UnlockedLevels);
            Assert.Equal(3, SecurePlayerPrefs.GetInt("completedLevel", 1));
        }

        [Fact]
        public void TheLastLevelOfACampaignRaisesTheDifficultyOfAllItsLevels()
        {
            StartGame();

            // Level 2 is not the last of campaign 1, so completing it leaves its difficulty at 0.
            // Completing level 3 on difficulty 1 unlocks difficulty 2 for levels 1 to 3, and level
            // 4 is unchanged.
            Complete(1, 2, 0);
            Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(2));

            Complete(1, 3, 1);
            foreach (int level in new[] { 1, 2, 3 }) Assert.Equal(2, LevelManager.Instance.GetDifficultyUnlocked(level));
            Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(4));
        }
    }

    public class PurchaseTests : GameTest
    {
        [Fact]
        public void EnoughOrExactlyEnoughMoneyPays()
        {
            StartGame();
            Account.Instance.HardCurrency = 100;
            Account.Instance.SoftCurrency = 50;

            // Paying 40 of 100 gold and exactly 50 of 50 cash both succeed. The new gold balance
            // is saved, and no message box opens.
            Assert.True(Account.Instance.PurchaseItem(40, CurrencyType.HardCurrency));
            Assert.True(Account.Instance.PurchaseItem(50, CurrencyType.SoftCurrency));

            Assert.Equal(60, Account.Instance.HardCurrency);
            Assert.Equal(0, Account.Instance.SoftCurrency);
            Assert.Equal(60, SecurePlayerPrefs.GetInt("HardCurrency", 0));
            Assert.Null(Host.Find("MenuManager/MessageBox"));
        }

        [Fact]
        public void TooLittleMoneyShowsTheMessageBoxAndSpendsNothing()
        {
            StartGame();
            Account.Instance.HardCurrency = 10;

            // 11 is one more than the 10 held, so the purchase fails: nothing is spent and a
            // failure box names the missing currency. Its OK button closes the box.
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
