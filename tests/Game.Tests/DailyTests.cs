/*
 * Tests for the daily rewards calendar and the daily missions panel. Calendar state is kept in the
 * PlayerPrefs keys DailyRewardDay, DailyRewardClaimed and DailyRewards. Missions use
 * dailyMission{slot}Number, dailyMission{slot}Completed, missionRerolls and tomorrow. The tests
 * write these keys, restart through NewStart and check the UI and Account. Dates are stored as
 * DateTime.ToBinary text of ProtectedTime's UTC clock, and Daily and DoubledCash compute expected
 * values from the same mission data the panel shows.
 */
using System;
using UnityEngine;
using WelbeVel.DailyReward;
using WelbeVel.Garage;
using WelbeVel.TimeTools;
using Xunit;

namespace Game.Tests
{
    public class DailyTests : GameTest
    {
        private const string Days = "Canvas/DailyRewards/Days/";
        private const string Panel = "Canvas/DailyMissions/Panel/";

        /// <summary>
        /// xUnit builds a new instance for each test, so this static flag is false before every
        /// test's first start.
        /// </summary>
        public DailyTests()
        {
            DailyRewardInitialize._showOnlyOnes = false;
        }

        private void NewStart()
        {
            // Static fields keep their value across Restart, so the flag is put back to false
            // before each one, as in the constructor.
            DailyRewardInitialize._showOnlyOnes = false;
            Restart();
        }

        private static string Yesterday()
        {
            // The previous day's UTC midnight, written as ToBinary's long in decimal. This is the
            // form the tests store in DailyRewardClaimed and tomorrow.
            return ProtectedTime.GetUTCTime().Date.AddDays(-1).ToBinary().ToString();
        }

        private static string Text(string path)
        {
            return Host.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        private static MissionDataObject Daily(int slot)
        {
            DailyMissionsHandler handler = Host.Find("Canvas/DailyMissions/Panel").GetComponent<DailyMissionsHandler>();
            // The slot's stored number indexes the handler's missions list, so this is the mission
            // shown in that slot now, including after a reroll.
            return handler.missions[PlayerPrefs.GetInt("dailyMission" + slot + "Number")];
        }

        /// <summary>
        /// Only cash is doubled, and the gold from GetReward is dropped. Difficulty 1 matches the
        /// Hard button and 2 matches Veteran, as the tests pair them.
        /// </summary>
        private static int DoubledCash(int slot, int difficulty)
        {
            int cash, gold;
            Daily(slot).GetReward(difficulty, out cash, out gold);
            return cash * 2;
        }

        /// <summary>
        /// The claim pays nothing at once. The amount arrives once the flying coins finish within 3
        /// s, and it is also saved to SoftCurrency. The calendar then closes, and reopening it from
        /// the hub shows Day1 done and Day2 still locked.
        /// </summary>
        [Fact]
        public void TheCalendarOpensOnTheFirstStartAndTodaysSlotPaysOnceThroughFlyingCoins()
        {
            StartGame();
            Host.Run(0.2f);
            Assert.NotNull(Host.Find("Canvas/DailyRewards"));
            string amount = Text(Days + "Day1/Amount");
            Assert.NotNull(Host.Find(Days + "Day2/Locked"));
            Assert.Null(Host.Find(Days + "Day2/Claim"));

            Tap(Days + "Day1/Claim");
            Assert.Equal(0, Account.Instance.SoftCurrency);
            Assert.NotNull(Host.Find("Canvas/FeedBack/CashIcon(Clone)"));
            Host.Run(3f);

            Assert.Equal(int.Parse(amount), Account.Instance.SoftCurrency);
            Assert.Equal(int.Parse(amount), PlayerPrefs.GetInt("SoftCurrency"));
            Assert.Null(Host.Find("Canvas/DailyRewards"));
            Tap("Canvas/Hub/DailyBTN");
            Assert.NotNull(Host.Find(Days + "Day1/Done"));
            Assert.Null(Host.Find(Days + "Day1/Claim"));
            Assert.NotNull(Host.Find(Days + "Day2/Locked"));
        }

        [Fact]
        public void TheCalendarKeepsItsStateAcrossStartsAndUnlocksTheNextSlotEachDay()
        {
            StartGame();
            Host.Run(1.2f);
            string rewards = PlayerPrefs.GetString("DailyRewards");
            Tap(Days + "Day1/Claim");
            Host.Run(3f);

            // A second start on the same day neither opens the calendar nor regenerates
            // DailyRewards.
            NewStart();
            Host.Run(1.2f);
            Assert.Null(Host.Find("Canvas/DailyRewards"));
            Assert.Equal(rewards, PlayerPrefs.GetString("DailyRewards"));

            // Moving the claim back one day makes Day2 claimable, while Day3 stays locked.
            PlayerPrefs.SetString("DailyRewardClaimed", Yesterday());
            NewStart();
            Host.Run(1.2f);
            Assert.NotNull(Host.Find(Days + "Day1/Done"));
            Assert.NotNull(Host.Find(Days + "Day2/Claim"));
            Assert.NotNull(Host.Find(Days + "Day3/Locked"));

            // The day after the last slot a new cycle starts from the first one.
            PlayerPrefs.SetInt("DailyRewardDay", 7);
            NewStart();
            Host.Run(1.2f);
            Assert.NotNull(Host.Find(Days + "Day1/Claim"));
            Assert.Equal(0, PlayerPrefs.GetInt("DailyRewardDay", -1));
            // Starting the new cycle also generates a new DailyRewards list.
            Assert.NotEqual(rewards, PlayerPrefs.GetString("DailyRewards"));
        }

        /// <summary>
        /// With day 6 claimed yesterday, Day7 is claimable and offers the tank. Claiming it unlocks
        /// the Panzer IV with its first upgrade at MaxUpgradeLevel and pays no cash. The unlock is
        /// saved, since it survives Restart.
        /// </summary>
        [Fact]
        public void TheTankSlotUnlocksThePanzerIV()
        {
            StartGame();
            PlayerPrefs.SetInt("DailyRewardDay", 6);
            PlayerPrefs.SetString("DailyRewardClaimed", Yesterday());
            NewStart();
            Host.Run(1.2f);
            Assert.Contains("Name \"四号坦克\"", Run("show " + Days + "Day7"));
            GarageMenu garage = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
            GaragePlayer tank = garage.Items.Find(x => x.ShipID == "German_PanzerIV");
            Assert.False(tank.ShipStats.Unlocked);

            Tap(Days + "Day7/Claim");
            Host.Run(1.5f);

            Assert.True(tank.ShipStats.Unlocked);
            Assert.Equal(Account.MaxUpgradeLevel, tank.ShipStats.Upgrades[0].Level);
            Assert.Equal(0, Account.Instance.SoftCurrency);
            Restart();
            Assert.True(((GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop")).Items.Find(x => x.ShipID == "German_PanzerIV").ShipStats.Unlocked);
        }

        /// <summary>
        /// Claiming the tank for a Panzer IV already saved as unlocked with the Winter skin keeps
        /// that skin and raises the first upgrade to MaxUpgradeLevel.
        /// </summary>
        [Fact]
        public void TheTankSlotKeepsTheSkinOfAPanzerIVAlreadyOwned()
        {
            StartGame();
            PlayerPrefs.SetInt("DailyRewardDay", 6);
            PlayerPrefs.SetString("DailyRewardClaimed", Yesterday());
            SecurePlayerPrefs.SetString("German_PanzerIV_Stats", "<ShipStats><Unlocked>true</Unlocked><SkinId>Winter</SkinId></ShipStats>");
            NewStart();
            Host.Run(1.2f);

            Tap(Days + "Day7/Claim");

            ShipStats saved = SavedStats("German_PanzerIV");
            Assert.Equal("Winter", saved.SkinId);
            Assert.Equal(Account.MaxUpgradeLevel, saved.Upgrades[0].Level);
        }

        [Fact]
        public void TwoDailyMissionsShowDoubledCashTheTimeToMidnightAndThreeRerolls()
        {
            StartGame();
            Tap("Canvas/Hub/DailyMissionsBTN");

            Assert.Equal(Daily(1).SubTitle, Text(Panel + "Mission1/Name"));
            Assert.Equal(Daily(2).SubTitle, Text(Panel + "Mission2/Name"));
            Assert.Equal(DoubledCash(1, 0).ToString(), Text(Panel + "Mission1/Money"));
            Tap(Panel + "Mission2/Difficulty/Veteran");
            Assert.Equal(DoubledCash(2, 2).ToString(), Text(Panel + "Mission2/Money"));
            // The timer reads hh:mm:ss, so at 22:00:00 UTC it shows 02:00:00. The 1.5 s tolerance
            // covers the time between drawing the text and reading the clock.
            string[] timer = Text(Panel + "Timer").Split(':');
            TimeSpan shown = new TimeSpan(int.Parse(timer[0]), int.Parse(timer[1]), int.Parse(timer[2]));
            DateTime now = ProtectedTime.GetUTCTime();
            TimeSpan left = now.Date.AddDays(1) - now;
            Assert.True(Math.Abs((left - shown).TotalSeconds) < 1.5, "the timer counts down to UTC midnight");

            // The reroll count starts at 3 and is shared by both slots. Two rerolls of Mission1
            // show 2 and then 1 on Mission2's counter, and the new mission's doubled cash is shown
            // each time.
            for (int rerolls = 2; rerolls >= 1; rerolls--)
            {
                Tap(Panel + "Mission1/Reroll");
                Assert.Equal(rerolls.ToString(), Text(Panel + "Mission2/Reroll/Count"));
                Assert.Equal(DoubledCash(1, 0).ToString(), Text(Panel + "Mission1/Money"));
            }
            // The third reroll stores 0 and removes both reroll buttons.
            Tap(Panel + "Mission2/Reroll");
            Assert.Equal(0, PlayerPrefs.GetInt("missionRerolls", -1));
            Assert.Null(Host.Find(Panel + "Mission1/Reroll"));
            Assert.Null(Host.Find(Panel + "Mission2/Reroll"));
        }

        [Fact]
        public void ADailyMissionLoadsThroughTheLoadingScreenAndAWinMarksItDoneAndPaysDouble()
        {
            StartGame();
            Tap("Canvas/Hub/DailyMissionsBTN");
            // A mission named "Mission5" gives 5, so its battle scene must be "Mission5".
            int number = int.Parse(Daily(2).name.Substring("Mission".Length));
            Tap(Panel + "Mission2/Difficulty/Hard");
            int cash = DoubledCash(2, 1);

            Tap(Panel + "Mission2/Unlock difficulty");
            Assert.NotNull(Host.Find("LoadingScreen/OverLay"));
            Host.Run(1f);
            Assert.True(Loaded("Level_Scene") && Loaded("Mission" + number) && !Loaded("GUI"));
            Tap("LoadingScreen/OverLay/StartBattle");
            Assert.True(LoadInScenes.Instance.isDailyMission);
            Assert.Equal(1, LoadInScenes.Instance.Difficulty);

            // Damage enough to destroy the three enemies and the boss. The victory screen read 9 s
            // later shows the doubled cash of the Hard reward computed before the battle.
            Run("damage Mission/Enemy1 100", "damage Mission/Enemy2 100", "damage Mission/Enemy3 200", "damage Mission/Boss 600");
            Host.Run(9f);
            Assert.Contains("MissionReward\n    Cash \"+ " + cash + "\"", Run("show Victory/FinishScreen").Replace("\r", ""));
            Assert.Equal(1, PlayerPrefs.GetInt("dailyMission2Completed", 0));

            // After going back to the menu, only Mission2 is marked completed.
            Tap("Victory/FinishScreen/Buttons/Next");
            Tap("Victory/DailyCompleted/Menu");
            Host.Run(2f);
            Tap("Canvas/Hub/DailyMissionsBTN");
            Assert.NotNull(Host.Find(Panel + "Mission2/Completed"));
            Assert.Null(Host.Find(Panel + "Mission1/Completed"));
        }

        /// <summary>
        /// tomorrow is set 2 s ahead, so the rollover happens while the panel is open. After 2.5 s
        /// the done mark and RefreshText are gone, rerolls are back to 3, completions are cleared,
        /// and tomorrow moves to the next UTC midnight.
        /// </summary>
        [Fact]
        public void TheDayRollsOverAtMidnightClearingDoneMissionsAndGivingThreeRerolls()
        {
            StartGame();
            PlayerPrefs.SetString("tomorrow", ProtectedTime.GetUTCTime().AddSeconds(2).ToBinary().ToString());
            PlayerPrefs.SetInt("missionRerolls", 2);
            PlayerPrefs.SetInt("dailyMission1Completed", 1);
            Tap("Canvas/Hub/DailyMissionsBTN");
            Assert.NotNull(Host.Find(Panel + "Mission1/Completed"));
            Assert.NotNull(Host.Find(Panel + "RefreshText"));
            Assert.Equal("2", Text(Panel + "Mission1/Reroll/Count"));
            Host.Run(2.5f);

            Assert.Null(Host.Find(Panel + "Mission1/Completed"));
            Assert.Null(Host.Find(Panel + "RefreshText"));
            Assert.Equal("3", Text(Panel + "Mission1/Reroll/Count"));
            Assert.Equal(0, PlayerPrefs.GetInt("dailyMission1Completed", -1));
            Assert.Equal(ProtectedTime.GetUTCTime().Date.AddDays(1), DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("tomorrow"))));

            // Closed over midnight: the next start rolls the day before showing anything.
            Tap(Panel + "Mission2/Reroll");
            PlayerPrefs.SetInt("dailyMission2Completed", 1);
            // tomorrow is set to today's UTC midnight, which has already passed, as if the game
            // had stayed closed over midnight.
            PlayerPrefs.SetString("tomorrow", ProtectedTime.GetUTCTime().Date.ToBinary().ToString());
            NewStart();
            Tap("Canvas/Hub/DailyMissionsBTN");
            Assert.Null(Host.Find(Panel + "Mission2/Completed"));
            Assert.Equal("3", Text(Panel + "Mission2/Reroll/Count"));
            Assert.NotNull(Host.Find(Panel + "Mission2/Reroll"));
        }
    }
}
