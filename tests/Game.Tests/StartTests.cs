using UnityEngine;
using WelbeVel.LoadingScreen;
using Xunit;

namespace Game.Tests {
    public class StartTests : GameTest {
        [Fact]
        public void ShowPrintsTheHubWithTheLoadedCurrencies() {
            PlayerPrefs.SetInt("HardCurrency", 120);
            PlayerPrefs.SetInt("SoftCurrency", 4500);
            StartGame();

            string hub = Run("show Canvas/Hub");

            Assert.Contains("Gold \"120\"", hub);
            Assert.Contains("Cash \"$4,500\"", hub);
            Assert.False(Host.Find("LoadingScreen/OverLay") != null, "the loading overlay is hidden once the menu is up");
        }

        [Fact]
        public void UnknownCommandsAndPathsSayOneLineAndTheLoopGoesOn() {
            StartGame();

            Assert.Equal(1, Run("fly away").Trim().Split('\n').Length);
            Assert.Contains("No active object at Canvas/Nowhere", Run("tap Canvas/Nowhere"));
            Assert.Contains("No active object at Canvas/Nowhere", Run("show Canvas/Nowhere"));
            Assert.Contains("Gold", Run("show"));
        }

        [Fact]
        public void SavedValuesAreThereOnTheNextStart() {
            StartGame();
            Account.Instance.HardCurrency = 75;
            Account.Instance.SoftCurrency = 900;
            Account.Instance.RotateSensitivity = 0.8f;
            Account.Instance.MovementControls = ThrottleType.Paddels;
            EventManager.SetCampain(0);
            EventManager.SetMission(1);
            EventManager.SetDifficulty(0);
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
        public void AMissionLoadsItsScenesAndStartsFromTheLoadingScreen() {
            StartGame();
            bool started = false;
            LoadInScenes.OnDoneHandler += () => started = true;
            EventManager.SetCampain(0);
            EventManager.SetMission(2);

            LoadInScenes.Instance.StartScenes();
            Host.Run(1f);

            foreach (string scene in new[] { "Level_Scene", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission2" }) Assert.True(Loaded(scene), scene);
            Assert.False(Loaded("GUI"));
            Assert.Contains("准备完毕", Run("show LoadingScreen/OverLay/LoadingText"));
            Assert.Equal(0f, Time.timeScale);

            Tap("LoadingScreen/OverLay/StartBattle");

            Assert.True(started);
            Assert.Null(Host.Find("LoadingScreen/OverLay"));
            Assert.Equal(1f, Time.timeScale);

            EventManager.LoadMenu();
            Host.Run(1f);

            Assert.True(Loaded("GUI"));
            Assert.False(Loaded("Mission2"));
            Assert.False(Loaded("Essentials"));
            Assert.NotNull(Host.Find("Canvas/Hub/Gold"));
        }
    }
}
