/*
 * Plays missions through to their finish screens and checks four things: the rows the screen
 * counts out, the cash and gold credited to Account, the unlocks in LevelManager, and where each
 * end button leads. Each test writes its saves to PlayerPrefs before StartGame, because the game
 * reads them at start, and then picks a campaign. Finish then loads a mission, starts the battle
 * and damages units by scene path through console commands. Show strips carriage returns, so
 * expected rows can be written with bare newlines and the indents the show command prints.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FinishTests : GameTest
    {
        /// <summary>
        /// Plays mission n (or special mission n) to its end: all enemies down, or the convoy lost
        /// after one enemy; then the end animation and the counting rows run out. Without load it
        /// plays the mission an end button has just loaded.
        /// </summary>
        private void Finish(bool win, int n = 4, bool special = false, string first = "wait 0", bool load = true)
        {
            // With load false, choosing and starting the scenes is skipped, for when a Restart or
            // Next tap on the finish screen has already begun loading the mission.
            if (load)
            {
                if (special) EventManager.SetSpecialMission(n); else EventManager.SetMission(n);
                LoadInScenes.Instance.StartScenes();
            }
            // One second of game time lets the loading screen finish; Tap fails the test if
            // StartBattle is not active yet.
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
            string root = special ? "SpecialMission/" : "Mission/";
            // first runs before Enemy1 goes down; the default wait 0 adds no time, and the loss
            // test passes damage Player 40 here so a repair row appears.
            Run(first, "damage " + root + "Enemy1 100");
            // A win downs Enemy2, Enemy3 and the Boss with the amounts given; a loss instead
            // destroys both convoys at 150 each, with only Enemy1 down.
            if (win) Run("damage " + root + "Enemy2 100", "damage " + root + "Enemy3 200", "damage " + root + "Boss 600");
            else Run("damage " + root + "Convoy1 150", "damage " + root + "Convoy2 150");
            // Nine seconds cover the end animation and every counting row, so rows and balances
            // are final when the caller reads them.
            Host.Run(9f);
        }

        private static string Show(string path)
        {
            return Run("show " + path).Replace("\r", "");
        }

        private void Play(int unlocked = 4)
        {
            // completedLevel is written before StartGame, so the game starts with that many
            // missions open; winning mission 4 with 4 unlocked raises UnlockedLevels to 5.
            PlayerPrefs.SetInt("completedLevel", unlocked);
            StartGame();
            EventManager.SetCampain(1);
        }

        [Fact]
        public void AWinPaysTheRowsTotalOnceAndUnlocksTheNextMissionAndAReplayPaysLess()
        {
            Play();
            Finish(true);
            string screen = Show("Victory/FinishScreen");
            // Worked total: reward 450 + units 100 + drops 100 - repair 0 = 650 cash, and gold 2 +
            // 12 = 14; the Account must then hold exactly these.
            foreach (string row in new[] { "Difficulty \"普通\"", "MissionReward\n    Cash \"+ 450\"\n    Gold \"+ 2\"", "UnitsDestroyed\n    Cash \"+ 100\"", "ItemDrops\n    Cash \"+ 100\"\n    Gold \"+ 12\"", "Repair\n    Cash \"- 0\"", "Total\n    Cash \"+ 650\"\n    Gold \"+ 14\"" })
            {
                Assert.Contains(row, screen);
            }
            // The drops, banked at pickup, are not paid again: the balance rises by the total.
            Assert.Contains("Balance\n    Cash \"650\"\n    Gold \"14\"", screen);
            Assert.Equal(650, Account.Instance.SoftCurrency);
            Assert.Equal(14, Account.Instance.HardCurrency);
            Assert.Equal(5, LevelManager.Instance.UnlockedLevels);
            Assert.NotNull(Host.Find("HUD/MissionComplete"));

            // Restart keeps the save folder, so this win is a replay: its total of 425 cash and 12
            // gold is 225 cash and 2 gold less than the first win's.
            Restart();
            EventManager.SetCampain(1);
            Finish(true);
            Assert.Contains("Total\n    Cash \"+ 425\"\n    Gold \"+ 12\"", Show("Victory/FinishScreen"));
        }

        [Fact]
        public void ALossPaysDropsAndKillsLessTheRepair()
        {
            Play();
            Finish(false, first: "damage Player 40");
            string screen = Show("Defeat/FinishScreen");
            Assert.Contains("Repair\n    Cash \"- 50\"", screen);
            // With only Enemy1 down, the 50 repair comes off what the kill and drops paid, leaving
            // 25 cash and no gold, which is also the whole balance.
            Assert.Contains("Total\n    Cash \"+ 25\"\n    Gold \"+ 0\"", screen);
            Assert.Equal(25, Account.Instance.SoftCurrency);
            Assert.NotNull(Host.Find("HUD/MissionFailed"));
            Assert.Null(Host.Find("Victory/FinishScreen"));
        }

        [Fact]
        public void TheVideoPaysTheRewardOnceMore()
        {
            Play();
            Finish(true);
            Tap("Victory/FinishScreen/RewardVideo");
            // The second tap pays nothing: the balance grows by one reward row, 450 cash and 2
            // gold, and the button is shown off.
            Tap("Victory/FinishScreen/RewardVideo");
            Assert.Equal(650 + 450, Account.Instance.SoftCurrency);
            Assert.Equal(14 + 2, Account.Instance.HardCurrency);
            Assert.Contains("RewardVideo (off)", Run("show Victory/FinishScreen"));
        }

        [Fact]
        public void AReplayInTheSameSessionPaysHalfAndItsVideoTheSameHalf()
        {
            Play();
            Finish(true);
            Tap("Victory/FinishScreen/Buttons/Restart");
            // Restart on the finish screen has already reloaded the same mission in this session,
            // so Finish must not load it again.
            Finish(true, load: false);
            Assert.Contains("MissionReward\n    Cash \"+ 225\"\n    Gold \"+ 0\"", Show("Victory/FinishScreen"));
            int cash = Account.Instance.SoftCurrency;
            int gold = Account.Instance.HardCurrency;
            // The video pays the halved reward row once more: 225 cash and no gold.
            Tap("Victory/FinishScreen/RewardVideo");
            Assert.Equal(cash + 225, Account.Instance.SoftCurrency);
            Assert.Equal(gold, Account.Instance.HardCurrency);
        }

        [Fact]
        public void NextAfterMission28WithAnotherVehicleShowsTheWrongVehicleMessage()
        {
            Play(28);
            EventManager.SetCampain(4);
            Finish(true, 28);
            Tap("Victory/FinishScreen/Buttons/Next");
            Assert.Contains("Message \"这个任务需要更强的机甲\"", Run("show Victory/WrongMechMessage"));
            Tap("Victory/WrongMechMessage/OK");
            Assert.Null(Host.Find("Victory/WrongMechMessage"));
        }

        [Fact]
        public void TheVehicleBonusAndADailyMissionChangeTheReward()
        {
            PlayerPrefs.SetInt("CurrentShipIndex", 10);
            Play();
            // The handler runs when scene loading is done, so the daily mission flags land on the
            // loaded mission before the battle.
            LoadInScenes.OnDoneHandler += () =>
            {
                LoadInScenes.Instance.isDailyMission = true;
                LoadInScenes.Instance.dailyMissionNumber = 1;
            };
            Finish(true);
            string screen = Show("Victory/FinishScreen");
            // With saved ship index 10 the reward row shows 900, twice the 450 base, and a ship
            // bonus row adds 450 cash and 1 gold.
            Assert.Contains("MissionReward\n    Cash \"+ 900\"", screen);
            Assert.Contains("ShipBonus\n    Cash \"+ 450\"\n    Gold \"+ 1\"", screen);
            Assert.Equal(1, PlayerPrefs.GetInt("dailyMission1Completed", 0));
        }

        [Fact]
        public void TheEndButtonsGoOnAndTheLastMissionFinishesTheCampaign()
        {
            Play();
            Finish(true);
            Tap("Victory/FinishScreen/Buttons/Next");
            Host.Run(1f);
            // Next replaces mission 4 with mission 5 rather than loading it on top.
            Assert.True(Loaded("Mission5") && !Loaded("Mission4"));

            Tap("LoadingScreen/OverLay/StartBattle");
            Finish(false, 5);
            Tap("Defeat/FinishScreen/Buttons/Restart");
            Host.Run(1f);
            Assert.True(Loaded("Mission5"));
            Tap("LoadingScreen/OverLay/StartBattle");
            Finish(false, 5);
            Tap("Defeat/FinishScreen/Buttons/Menu");
            Host.Run(1f);
            Assert.True(Loaded("GUI") && !Loaded("Mission5"));

            // The same saves are played again with 39 unlocked; winning mission 39 in campaign 6
            // makes Next show the campaign completed panel offering a new difficulty.
            Play(39);
            EventManager.SetCampain(6);
            Finish(true, 39);
            Tap("Victory/FinishScreen/Buttons/Next");
            Assert.NotNull(Host.Find("Victory/CampaignCompleted/HigherDifficulty/NewDifficulty"));
        }

        [Fact]
        public void ASpecialMissionEndsWithItsOwnRewardAndGoesOnToTheLastOne()
        {
            PlayerPrefs.SetInt("completedSpecialMission", 5);
            StartGame();
            EventManager.SetCampain(0);
            Finish(true, 3, true);
            Tap("Victory/FinishScreen/Buttons/Next");
            Assert.True(Loaded("Level_Scene"));
            Finish(true, 4, true, load: false);
            // Special mission 4, reached through Level_Scene, pays 1600 cash and 16 gold, and its
            // Next loads SpecialMission5.
            Assert.Contains("MissionReward\n    Cash \"+ 1600\"\n    Gold \"+ 16\"", Show("Victory/FinishScreen"));
            Tap("Victory/FinishScreen/Buttons/Next");
            Host.Run(1f);
            Assert.True(Loaded("SpecialMission5"));
        }

        [Fact]
        public void OnlyClearingTheHighestUnlockedSpecialMissionUnlocksTheNext()
        {
            PlayerPrefs.SetInt("completedSpecialMission", 3);
            StartGame();
            EventManager.SetCampain(0);
            Finish(true, 3, true);
            Assert.Equal(4, LevelManager.Instance.UnlockedSpecialMissions);
            Tap("Victory/FinishScreen/Buttons/Restart");
            Finish(true, 3, true, load: false);
            // Clearing special mission 3 a second time leaves the count at 4, since 3 is no longer
            // the highest unlocked.
            Assert.Equal(4, LevelManager.Instance.UnlockedSpecialMissions);
        }

        [Fact]
        public void ASpecialMissionClearUnlocksItsOwnNextDifficultyAndNoCampaignOne()
        {
            PlayerPrefs.SetInt("completedSpecialMission", 2);
            Play(10);
            // Campaign mission 10 is set first, yet only special mission 2's difficulty rises to
            // 1, while mission 10 stays at 0.
            EventManager.SetMission(10);
            Finish(true, 2, true);
            Assert.Equal(1, LevelManager.Instance.GetSpecialDifficultyUnlocked(2));
            Assert.Equal(0, LevelManager.Instance.GetDifficultyUnlocked(10));
        }
    }
}
