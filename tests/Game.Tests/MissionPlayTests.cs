/*
 * Plays one mission through its HUD and checks how damage, time and taps drive the objectives, the
 * timers, the health bars, pickups, powers, boost, zoom and input. Most tests call PlayMission
 * first, which hooks the completed and failed flags to the mission events, loads the scenes and
 * taps the start button. Commands are passed to Run in the order they should happen, and Host.Run
 * advances the game by the given seconds. Each assertion therefore sees the state those frames
 * left.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MissionPlayTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so both flags start false. Only the handlers
        /// added in PlayMission set them, so an Assert.False checks that the outcome never fired.
        /// </summary>
        private bool completed, failed;

        /// <summary>
        /// Mission 4 (no opening dialogue), started from the loading screen.
        /// </summary>
        private void PlayMission()
        {
            StartGame();
            // The handlers are attached before the scenes load and before the start tap, so an
            // outcome raised at any point of the battle is recorded.
            MissionEvents.OnMissionComplete += () => completed = true;
            MissionEvents.OnMissionFail += () => failed = true;
            // The campaign index is zero-based (LevelManagerTests.Complete subtracts one before
            // calling SetCampain). The index and the mission must be set before StartScenes, which
            // loads the scenes for them.
            EventManager.SetCampain(1);
            EventManager.SetMission(4);
            LoadInScenes.Instance.StartScenes();
            // One second of play lets the scenes finish loading. The overlay then waits for the
            // StartBattle tap before the battle begins.
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
        }

        /// <summary>
        /// Gives each of the three enemies of the first objective enough damage to be destroyed.
        /// The third enemy takes 200, twice the others, so the kill counter reaches 3/3 only after
        /// all three calls.
        /// </summary>
        private static void KillEnemies()
        {
            Run("damage Mission/Enemy1 100", "damage Mission/Enemy2 100", "damage Mission/Enemy3 200");
        }

        [Fact]
        public void DamageAdvancesTheObjectivesAndTheLastOneCompletesTheMission()
        {
            PlayMission();
            string objectives = Run("show HUD/Objectives");
            Assert.Contains("Header \"目标 1/2\"", objectives);
            Assert.Contains("\"消灭敌方部队: <color=orange>0/3</color>\"", objectives);

            // The two hits add up to 100, and the counter is checked only after both. It then
            // reads 1/3, so the kill counts once the summed damage reaches the enemy's health.
            Run("damage Mission/Enemy1 60", "damage Mission/Enemy1 40");
            Assert.Contains("消灭敌方部队: <color=orange>1/3</color>", Run("show HUD/Objectives"));

            Run("damage Mission/Enemy2 100", "damage Mission/Enemy3 200");
            objectives = Run("show HUD/Objectives");
            // With all three enemies down, the header moves to the second of two objectives, which
            // counts one boss. The mission is not complete until that last objective is done.
            Assert.Contains("Header \"目标 2/2\"", objectives);
            Assert.Contains("击败首领: <color=orange>0/1</color>", objectives);
            Assert.False(completed);

            Run("damage Mission/Boss 600");
            Assert.True(completed);
            Assert.False(failed);
        }

        [Fact]
        public void EnglishObjectiveTextsAreShownInChineseAlsoAfterAnUpdate()
        {
            // Unlike PlayMission, this test changes the objectives after the scenes load but
            // before the start tap. The HUD must show the new descriptions in their Chinese form
            // when the battle begins.
            StartGame();
            EventManager.SetMission(4);
            LoadInScenes.Instance.StartScenes();
            Host.Run(1f);
            Host.Find("Mission/Objective1").GetComponent<DestroyTargetsCondition>().destructibles[0].Description = "Defend the objective";
            Host.Find("Mission/Objective2").GetComponent<TimeLimitCondition>().Description = "DESTROY 3 OCCUPYING ENEMIES";
            Tap("LoadingScreen/OverLay/StartBattle");

            Run("damage Mission/Enemy1 100");
            Assert.Contains("\"保卫目标: <color=orange>1/3</color>\"", Run("show HUD/Objectives"));
            // Both timer checks fit a 90 second limit shown rounded down: 90 − 0.5 = 89.5 shows 89
            // here, and 90 − 30.5 = 59.5 shows 59 in the countdown test.
            Run("damage Mission/Enemy2 100", "damage Mission/Enemy3 200", "wait 0.5");
            Assert.Contains("Text \"摧毁 3 个占领载具 - 89s\"", Run("show HUD/Timer"));
        }

        [Fact]
        public void TheTimedObjectiveCountsDownAndFailsTheMissionWhenTimeRunsOut()
        {
            PlayMission();
            // Before the timed objective begins, the timer holds only its empty Bar and Text
            // children. The test expects that same form again after the fail.
            Assert.Equal("Timer\n  Bar\n  Text\n", Run("show HUD/Timer"));
            KillEnemies();

            // The timer starts when the boss objective begins, right after KillEnemies. After 30.5
            // s the bar fill is 59.5 / 90 ≈ 0.66.
            Host.Run(30.5f);
            string timer = Run("show HUD/Timer");
            Assert.Contains("Text \"摧毁首领 - 59s\"", timer);
            Assert.Contains("Bar fill=0.66", timer);

            // Another 61 s brings the total to 91.5 s, past the limit, so the mission fails and
            // completed stays false.
            Host.Run(61f);
            Assert.True(failed);
            Assert.False(completed);
            Assert.Equal("Timer\n  Bar\n  Text\n", Run("show HUD/Timer"));
        }

        [Fact]
        public void TheStatusBossAndConvoyBarsFollowTheirHealth()
        {
            PlayMission();
            Image health = Host.Find("HUD/Status/Health").GetComponent<Image>();
            Run("damage Player 200");
            // The player has 400 health (see the destruction test), so 200 damage leaves a fill of
            // 0.5 and 300 in total leaves 0.25.
            Assert.Equal(0.5f, health.fillAmount);
            Run("damage Player 100", "wait 0.3");
            Assert.Equal(0.25f, health.fillAmount);
            // The check runs after 0.3 s of play and only says the bar is no longer white at a
            // quarter of its health.
            Assert.NotEqual(Color.white, health.color);

            Assert.Contains("Name \"巨型机甲: 利维坦\"", Run("show HUD/Boss"));
            // 300 of the boss's 600 health gives a fill of 0.5. The short wait lets the bar
            // follow.
            Run("damage Mission/Boss 300", "wait 0.1");
            Assert.Contains("Health fill=0.5", Run("show HUD/Boss"));

            Run("damage Mission/Convoy1 75");
            // A fill of 0.75 after 75 damage fits a convoy health of 300.
            Assert.Contains("Health fill=0.75", Run("show HUD/Convoy"));
        }

        [Fact]
        public void APickupShowsItsAmountAndIsAddedToTheAccount()
        {
            PlayMission();
            Run("damage Mission/Enemy1 100");
            // The first enemy drops 50 cash and the third drops 2 gold. Both are shown on the
            // pickup line and added to the account, which starts at zero.
            Assert.Contains("Message \"+50 现金\"", Run("show HUD/Pickup"));
            Assert.Equal(50, Account.Instance.SoftCurrency);

            Run("damage Mission/Enemy3 200");
            Assert.Contains("Message \"+2 黄金\"", Run("show HUD/Pickup"));
            Assert.Equal(2, Account.Instance.HardCurrency);
        }

        [Fact]
        public void APowerButtonSpendsOneTheCrocodilesFlamethrowerIsFreeAndTheShopSellsMore()
        {
            // The saves written before PlayMission give one Repair power and select ship 1. They
            // also store that ship's default stats as unlocked under its key, so the battle starts
            // with that vehicle.
            PlayerPrefs.SetInt("Repair", 1);
            PlayerPrefs.SetInt("CurrentShipIndex", 1);
            ShipStats crocodile = CharacterShip.CreateDefaultShipsStats();
            crocodile.Unlocked = true;
            SecurePlayerPrefs.SetString("UK_Crocodile_Stats", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(crocodile));
            PlayMission();
            int used = 0;
            EventManager.OnSpecialUsed += (type, amount) => used++;
            Text count = Host.Find("HUD/Powers/Repair/Count").GetComponent<Text>();
            Assert.Equal("1", count.text);

            Tap("HUD/Powers/Repair");
            // The second tap finds zero stock: the count stays at 0 and turns red, and only one
            // use event is raised.
            Tap("HUD/Powers/Repair");
            Assert.Equal("0", count.text);
            Assert.Equal(Color.red, count.color);
            Assert.Equal(1, used);

            Assert.NotNull(Host.Find("HUD/Powers/Flamethrower/Infinity"));
            // The flamethrower shows an Infinity mark. Using it raises the event but leaves its
            // stored amount at 0.
            Tap("HUD/Powers/Flamethrower");
            Assert.Equal(2, used);
            Assert.Equal(0, Account.Instance.SpecialPowerAmounts[SpecialType.Flamethrower]);

            // 600 cash covers one Repair at $500 and leaves 100, so the second purchase tap fails.
            // It opens the message box and the stock stays at 1.
            Account.Instance.SoftCurrency = 600;
            Run("tap HUD/Abort", "wait 1", "tap Canvas/Hub/Missions_BTN");
            Assert.Contains("Price \"$500\"", Run("show Canvas/Missions/PowerUps/Repair"));
            Tap("Canvas/Missions/PowerUps/Repair");
            Assert.Equal(100, Account.Instance.SoftCurrency);
            Assert.Contains("Stock \"1\"", Run("show Canvas/Missions/PowerUps/Repair"));
            Tap("Canvas/Missions/PowerUps/Repair");
            Assert.Equal(1, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);
            Assert.NotNull(Host.Find("MenuManager/MessageBox"));
        }

        [Fact]
        public void BoostLocksItsButtonForTheCooldownAndZoomCyclesTheLevels()
        {
            PlayMission();
            float boost = 0f;
            EventManager.OnBoost += duration => boost = duration;
            // The boost event carries a duration of 1 s, and the button is turned off at once.
            // Half a second later the view has widened past 60.
            Tap("HUD/Boost");
            Assert.Equal(1f, boost);
            Assert.Contains("Boost (off)", Run("show HUD/Boost"));
            Host.Run(0.5f);
            Assert.True(Camera.main.fieldOfView > 60f);

            // After 5.5 s in all, the button is active again and the field of view is back at 60.
            Host.Run(5f);
            Assert.DoesNotContain("(off)", Run("show HUD/Boost"));
            Assert.Equal(60f, Camera.main.fieldOfView);

            GameCamera gameCamera = Object.FindObjectOfType<GameCamera>();
            // Each zoom tap moves to the next level, 40 then 25, and wraps to 60. The third
            // argument compares to two decimals; the speed modifier is 1 back at 60.
            foreach (float fov in new[] { 40f, 25f, 60f })
            {
                Run("tap HUD/Zoom", "wait 0.5");
                Assert.Equal(fov, gameCamera.FieldOfView, 2);
            }
            Assert.Equal(1f, gameCamera.CameraSpeedModifier);
        }

        [Fact]
        public void ThePlayersVehicleDestroyedFailsTheMission()
        {
            PlayMission();
            // 399 damage leaves the player alive; 1 more reaches the 400 health and fails the
            // mission. After the fail, clearing every objective no longer completes it.
            Run("damage Player 399");
            Assert.False(failed);

            Run("damage Player 1");

            Assert.True(failed);
            KillEnemies();
            Run("damage Mission/Boss 600");
            Assert.False(completed);
        }

        [Fact]
        public void ObjectivesRunInOrderAndAFailEndsTheMission()
        {
            PlayMission();
            // The boss destroyed early counts when its objective begins.
            Run("damage Mission/Boss 600");
            // The early boss kill does not move the header, which stays on objective 1. Once
            // KillEnemies ends objective 1, the boss objective is met at once and the mission
            // completes.
            Assert.Contains("Header \"目标 1/2\"", Run("show HUD/Objectives"));
            KillEnemies();
            Assert.True(completed);

            // Restart resets the game, and PlayMission attaches new handlers to the same flags.
            Restart();
            PlayMission();
            Run("damage Mission/Convoy1 150");
            Assert.False(failed);
            // The first convoy's 150 damage leaves the mission running; the same amount on the
            // second convoy fails it.
            Run("damage Mission/Convoy2 150");
            Assert.True(failed);
        }

        [Fact]
        public void TheLoadingScreenWithoutAnAdShowsTheLoadedSceneAndClosesSafely()
        {
            StartGame();
            WelbeVel.LoadingScreen.LoadingScreen screen = WelbeVel.LoadingScreen.LoadingScreen.Instance;
            // Loading through the LoadingScreen instance with no ad shown still loads the scene
            // within one second. SafetyClose then hides its overlay.
            screen.Load("Endless");
            Host.Run(1f);
            Assert.True(Loaded("Endless"));

            screen.SafetyClose();
            Assert.False(screen.OverLay.activeSelf);
        }

        [Fact]
        public void TheJoystickTurnedOffWhileHeldStopsTheVehicle()
        {
            PlayMission();
            var input = new System.Collections.Generic.List<Vector2>();
            EventManager.OnInput += input.Add;
            // Presses on the joystick away from its origin and steps one frame, so the last input
            // sent is non-zero.
            Host.PointerDown(Host.Find("Controls/Joystick"), new Vector2(180f, 190f));
            Host.Step();
            Assert.NotEqual(Vector2.zero, input[input.Count - 1]);

            // Switching to paddle controls while the pointer is still down must send a zero input
            // on the next frame.
            EventManager.SetMovementControl((int)ThrottleType.Paddels);
            Host.Step();

            Assert.Equal(Vector2.zero, input[input.Count - 1]);
        }
    }
}
