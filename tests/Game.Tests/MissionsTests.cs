/*
 * Opens the campaign, special, and daily mission screens with a chosen unlock count. It checks
 * which episode and mission are selected, what the description shows, how locks and difficulties
 * behave, and what Start and Abort load. OpenMissions writes the count to PlayerPrefs before
 * StartGame, so the game reads it at start-up. Tests that change the count later call Restart for
 * the same reason.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionsTests : GameTest
    {
        private void OpenMissions(int unlocked, string menu = "Missions")
        {
            // "Missions" uses completedLevel, and any other menu name uses
            // completedSpecialMission. The button tapped is built from the same name plus "_BTN".
            PlayerPrefs.SetInt(menu == "Missions" ? "completedLevel" : "completedSpecialMission", unlocked);
            StartGame();
            Tap("Canvas/Hub/" + menu + "_BTN");
        }

        [Fact]
        public void TheScreenOpensOnTheNewestMissionAndOnlyUnlockedOnesCanBeChosen()
        {
            // With 6 unlocked, the screen opens on episode 2 with mission 6 selected.
            OpenMissions(6);

            Assert.Contains("EpisodeNumber \"剧情 2\"", Run("show Canvas/Missions/Episodes"));
            Assert.Contains("Selected", Run("show Canvas/Missions/Episodes/Episode2/Mission6"));

            // Mission 5 is unlocked here, so tapping it shows its number, title, objective line
            // and a reward of 500 cash.
            Tap("Canvas/Missions/Episodes/Episode2/Mission5");
            string description = Run("show Canvas/Missions/Description");
            Assert.Contains("MissionNumber \"任务 5\"", description);
            Assert.Contains("MissionTitle \"行动 125:平民\"", description);
            Assert.Contains("MissionDescription \"- 护送卡巴格平民到安全位置\"", description);
            Assert.Contains("Money \"500\"", description);
        }

        [Fact]
        public void ALockedMissionShowsItsDescriptionButKeepsTheHighlightAndDoesNotStart()
        {
            OpenMissions(4);
            // With 4 unlocked, mission 5 still shows its description, but the highlight stays on
            // mission 4 and mission 5 is marked Locked. Start then loads no mission and the menu
            // scene stays.
            Tap("Canvas/Missions/Episodes/Episode2/Mission5");
            Assert.Contains("MissionNumber \"任务 5\"", Run("show Canvas/Missions/Description"));
            Assert.Contains("Selected", Run("show Canvas/Missions/Episodes/Episode2/Mission4"));
            Assert.Contains("Locked", Run("show Canvas/Missions/Episodes/Episode2/Mission5"));
            Tap("Canvas/Missions/MISSIONS_BTN (1)");
            Host.Run(1f);
            Assert.True(Loaded("GUI") && !Loaded("Mission5"));
        }

        [Fact]
        public void TheEpisodeFollowsTheUnlockCount()
        {
            // Pairs of unlock count and expected episode: 3 is in episode 1 and 4 begins episode
            // 2, so episode 2 starts at mission 4. Likewise 28 → 5, 29 → 6 and 36 → 7. The newest
            // mission is the one selected each time.
            foreach (var (unlocked, episode) in new[] { (3, 1), (4, 2), (28, 5), (29, 6), (36, 7) })
            {
                PlayerPrefs.SetInt("completedLevel", unlocked);
                Restart();
                Tap("Canvas/Hub/Missions_BTN");

                Assert.Contains("EpisodeNumber \"剧情 " + episode + "\"", Run("show Canvas/Missions/Episodes"));
                Assert.Contains("Selected", Run("show Canvas/Missions/Episodes/Episode" + episode + "/Mission" + unlocked));
            }
        }

        [Fact]
        public void StartSavesTheShipAndTheBattleBeginsWithBriefingAndDialogue()
        {
            OpenMissions(1);
            // The ship is chosen on the account after the screen opens. Start must write that
            // index to PlayerPrefs before loading the mission scenes.
            Account.Instance.CurrentShipIndex = 2;
            bool begun = false;
            MissionEvents.OnMissionBegin += () => begun = true;

            Tap("Canvas/Missions/MISSIONS_BTN (1)");
            Host.Run(1f);

            Assert.Equal(2, PlayerPrefs.GetInt("CurrentShipIndex", 0));
            Assert.True(Loaded("Mission1") && Loaded("Essentials") && Loaded("Level_Scene"));
            Assert.Contains("MissionName \"新科技\"", Run("show HUD/Briefing"));

            // The begin event fires on the start tap, and the briefing is gone from then on.
            Tap("LoadingScreen/OverLay/StartBattle");
            Assert.True(begun);
            Assert.Null(Host.Find("HUD/Briefing"));

            // The dialogue opens after about a second and sets the time scale to 0. Three Next
            // taps close it and restore the time scale to 1.
            Host.Run(1.2f);
            Assert.Contains("Line \"欢迎来到前线，驾驶员。这是你的新机甲。\"", Run("show HUD/Dialogue"));
            Assert.Equal(0f, Time.timeScale);
            for (int i = 0; i < 3; i++) Tap("HUD/Dialogue/Box/Next");
            Assert.Null(Host.Find("HUD/Dialogue/Box"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void LateMissionsNeedOneOfTheNamedVehicles()
        {
            // With 30 unlocked the selected mission is 30. With the default ship, Start shows a
            // message and loads nothing.
            OpenMissions(30);

            Tap("Canvas/Missions/MISSIONS_BTN (1)");
            Host.Run(1f);
            Assert.NotNull(Host.Find("Canvas/WrongMechMessage"));
            Assert.False(Loaded("Mission30"));

            Tap("Canvas/WrongMechMessage/OK");
            // Ship 8 is accepted: Start loads Mission30 together with the CampaignBulge scene.
            Account.Instance.CurrentShipIndex = 8;
            Tap("Canvas/Missions/MISSIONS_BTN (1)");
            Host.Run(1f);
            Assert.True(Loaded("Mission30") && Loaded("CampaignBulge"));
        }

        [Fact]
        public void AWatchedVideoUnlocksTheNextDifficultyOfTheMission()
        {
            OpenMissions(5);
            Assert.Contains("(off)", Run("show Canvas/Missions/Difficulty/HardBTN"));

            // The unlock button's video result arrives within half a second. It unlocks Hard only,
            // not Veteran.
            Tap("Canvas/Missions/Unlock difficulty");
            Host.Run(0.5f);
            Assert.DoesNotContain("(off)", Run("show Canvas/Missions/Difficulty/HardBTN"));
            Assert.Contains("(off)", Run("show Canvas/Missions/Difficulty/VeteranBTN"));

            Tap("Canvas/Missions/Difficulty/HardBTN");
            // Hard is difficulty 1 and raises mission 5's reward from 500 to 750.
            Assert.Equal(1, LoadInScenes.Instance.Difficulty);
            Assert.Contains("Money \"750\"", Run("show Canvas/Missions/Description"));

            // Special mission 1 has Hard locked: its screen falls back to Normal.
            Tap("Canvas/Missions/Back");
            Tap("Canvas/Hub/SpecialMissions_BTN");
            // The difficulty is global, so opening another screen re-checks it against that
            // screen's selected mission.
            Assert.Equal(0, LoadInScenes.Instance.Difficulty);
            Assert.Contains("Money \"1000\"", Run("show Canvas/SpecialMissions/Description"));
        }

        [Fact]
        public void AfterADailyMissionOnHardTheScreenOpensOnMission1OnNormal()
        {
            StartGame();
            Tap("Canvas/Hub/DailyMissionsBTN");
            // Selects Hard on a daily mission, unlocks it, starts, and aborts straight away. The
            // difficulty left over from the daily mission must not carry into the campaign screen.
            Tap("Canvas/DailyMissions/Panel/Mission2/Difficulty/Hard");
            Tap("Canvas/DailyMissions/Panel/Mission2/Unlock difficulty");
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
            Tap("HUD/Abort");
            Host.Run(1f);

            Tap("Canvas/Hub/Missions_BTN");
            Assert.Equal(0, LoadInScenes.Instance.Difficulty);
            // 300 is the Normal reward of mission 1, the one selected with nothing completed.
            Assert.Contains("Money \"300\"", Run("show Canvas/Missions/Description"));
        }

        [Fact]
        public void TheDifficultyFollowsTheMissionAndAReplayPaysHalf()
        {
            // Marks mission 4 as finished on Normal (difficulty 0) before start-up, so it counts
            // as a replay.
            PlayerPrefs.SetInt("Completed4Difficulty0", 1);
            OpenMissions(5);
            Tap("Canvas/Missions/Unlock difficulty");
            Tap("Canvas/Missions/Difficulty/HardBTN");

            // Mission 4 has Hard unlocked nowhere else: the setting falls back to Normal, and the
            // finished Normal pays half the money and no gold.
            Tap("Canvas/Missions/Episodes/Episode2/Mission4");
            Assert.Equal(0, LoadInScenes.Instance.Difficulty);
            string description = Run("show Canvas/Missions/Description");
            // 225 cash is half of the full Normal reward, and a replay pays no gold.
            Assert.Contains("Money \"225\"", description);
            Assert.Contains("Gold \"0\"", description);

            // Missions 1 to 3 have Normal only.
            Tap("Canvas/Missions/Episodes/Tab1");
            Assert.Null(Host.Find("Canvas/Missions/Difficulty/HardBTN"));
        }

        [Fact]
        public void ASpecialMissionIsChosenAndStartedTheSameWay()
        {
            OpenMissions(2, "SpecialMissions");
            // With 2 unlocked, tapping special mission 3 leaves the highlight on mission 2.
            Tap("Canvas/SpecialMissions/Episodes/Episode1/Mission3");
            Assert.Contains("Selected", Run("show Canvas/SpecialMissions/Episodes/Episode1/Mission2"));

            Tap("Canvas/SpecialMissions/Episodes/Episode1/Mission1");
            string description = Run("show Canvas/SpecialMissions/Description");
            Assert.Contains("MissionTitle \"行动 X:营救\"", description);
            Assert.Contains("Money \"1000\"", description);

            bool begun = false;
            MissionEvents.OnMissionBegin += () => begun = true;
            // Special missions start through their own Start button, load a SpecialMission scene,
            // and begin on the same loading-screen tap.
            Tap("Canvas/SpecialMissions/MISSIONS_BTN (1)");
            Host.Run(1f);
            Assert.True(Loaded("SpecialMission1"));
            Tap("LoadingScreen/OverLay/StartBattle");
            Assert.True(begun);
        }

        [Fact]
        public void AbortReturnsToTheMenu()
        {
            OpenMissions(1);
            Tap("Canvas/Missions/MISSIONS_BTN (1)");
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
            bool aborted = false;
            // The handler is attached only after the battle has started. Abort must raise its
            // event, bring back the menu scene and unload both battle scenes.
            MissionEvents.OnAbort += () => aborted = true;

            Tap("HUD/Abort");
            Host.Run(1f);

            Assert.True(aborted);
            Assert.True(Loaded("GUI"));
            Assert.False(Loaded("Mission1") || Loaded("Essentials"));
        }
    }
}
