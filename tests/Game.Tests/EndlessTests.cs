/*
 * Endless mode tests, from the hub button through the loading screen, wave clears, the emergency
 * repair offer and the result screens. Play starts a run at wave 1. ClearWave and LoseVehicle are
 * the two ways a wave ends, and each waits BannerSeconds for the banner to finish. The currency
 * checks rest on wave 1's drops giving 50 cash and 2 gold, and on its reward of 100 cash plus 25
 * per kill and 1 gold.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EndlessTests : GameTest
    {
        /// <summary>
        /// A banner's animation and a little more.
        /// </summary>
        private const float BannerSeconds = 2.1f;

        /// <summary>
        /// Goes through the same loading screen as the first test, so the run starts at wave 1.
        /// </summary>
        private void Play()
        {
            StartGame();
            Tap("Canvas/Hub/Modes/Endless");
            Host.Run(1f);
            Tap("LoadingScreen/OverLay/StartBattle");
        }

        /// <summary>
        /// Destroys the wave's enemies (Light, Medium, Light...) and lets the banner play out.
        /// </summary>
        private static void ClearWave(int enemies)
        {
            // Enemies are numbered from 1 within the Endless scene. The banner time is run after
            // the last kill.
            for (int i = 1; i <= enemies; i++) Run("damage Endless/Enemy" + i + " 200");
            Host.Run(BannerSeconds);
        }

        private static void LoseVehicle()
        {
            // 400 damage destroys the vehicle from full health and brings up the emergency repair
            // offer; declining it ends the run.
            Run("damage Player 400");
            Tap("EndlessUI/EmergencyRepair/Close");
            Host.Run(BannerSeconds);
        }

        /// <summary>
        /// The endless scenes load behind the loading screen while GUI is unloaded. The wave
        /// counter stays at 0 until StartBattle.
        /// </summary>
        [Fact]
        public void TheEndlessButtonLoadsTheEndlessScenesThroughTheLoadingScreen()
        {
            StartGame();
            Tap("Canvas/Hub/Modes/Endless");
            Host.Run(1f);

            foreach (string scene in new[] { "CampaignBulge", "Essentials", "EndlessClearAnimation", "EndlessFailAnimation", "Endless" }) Assert.True(Loaded(scene), scene);
            Assert.False(Loaded("GUI"));
            Assert.Contains("StartBattle", Run("show LoadingScreen"));
            Assert.Equal(0, EndlessManager.Instance.CurrentWave);

            Tap("LoadingScreen/OverLay/StartBattle");
            Assert.Equal(1, EndlessManager.Instance.CurrentWave);
        }

        /// <summary>
        /// Kill drops are paid at once, 50 after both kills. After the banner, the wave reward
        /// takes cash from 50 to 200 (100 + 2 × 25) and gold from 2 to 3. Time stays paused at 0
        /// until NextWave, which resumes it, spawns wave 2 with a third enemy and pays nothing
        /// more.
        /// </summary>
        [Fact]
        public void ClearingAWaveShowsTheBannerPaysTheRewardAndTheNextWaveStarts()
        {
            Play();
            Assert.Contains("\"波次 1\"", Run("show HUD/Objectives"));

            Run("damage Endless/Enemy1 100", "damage Endless/Enemy2 200");
            Assert.Contains("Text \"波次完成\"", Run("show EndlessClear"));
            Assert.DoesNotContain("WaveComplete", Run("show EndlessClear"));
            // The drops (50 cash, 2 gold) are paid when picked up.
            Assert.Equal(50, Account.Instance.SoftCurrency);

            Host.Run(BannerSeconds);
            string screen = Run("show EndlessClear");
            Assert.DoesNotContain("Banner", screen);
            Assert.Contains("Wave \"1\"", screen);
            // 100 for wave 1 and 25 for each of the 2 kills; 1 gold.
            Assert.Equal(200, Account.Instance.SoftCurrency);
            Assert.Equal(3, Account.Instance.HardCurrency);
            Assert.Equal(0f, Time.timeScale);

            Tap("EndlessClear/WaveComplete/NextWave");
            Assert.Contains("\"波次 2\"", Run("show HUD/Objectives"));
            Assert.DoesNotContain("WaveComplete", Run("show EndlessClear"));
            Assert.Contains("Enemy3", Run("show Endless"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(200, Account.Instance.SoftCurrency);
        }

        /// <summary>
        /// The video pays the wave's 150 cash and 1 gold once more, then the button is disabled.
        /// </summary>
        [Fact]
        public void TheDoubleRewardPaysTheWaveRewardOnceMore()
        {
            Play();
            ClearWave(2);
            Tap("EndlessClear/WaveComplete/RewardVideo");
            Assert.Equal(200 + 150, Account.Instance.SoftCurrency);
            Assert.Equal(3 + 1, Account.Instance.HardCurrency);
            Assert.Contains("RewardVideo (off)", Run("show EndlessClear/WaveComplete"));
        }

        /// <summary>
        /// Repair between waves fills health to 1 and leaves the repair power at 0, disabling its
        /// button. When the vehicle is destroyed, EmergencyRepair is offered while Player still
        /// exists, and closing it removes Player. The results show wave 2 and a repair line of
        /// -500, yet the balance stays at the 200 earned in wave 1.
        /// </summary>
        [Fact]
        public void LosingTheVehicleOpensTheEmergencyRepairAndClosingItEndsTheRun()
        {
            Play();
            Image health = Host.Find("HUD/Status/Health").GetComponent<Image>();
            Run("damage Player 200");
            ClearWave(2);
            Tap("EndlessClear/WaveComplete/Repair");
            Assert.Equal(1f, health.fillAmount);
            Assert.Contains("Repair (off)", Run("show EndlessClear/WaveComplete"));
            Assert.DoesNotContain("Pulse", Run("show EndlessClear/WaveComplete"));
            Assert.Equal(0, Account.Instance.SpecialPowerAmounts[SpecialType.Repair]);
            Tap("EndlessClear/WaveComplete/NextWave");

            Run("damage Player 400");
            Assert.Contains("EmergencyRepair", Run("show EndlessUI"));
            Assert.NotNull(Host.Find("Player"));
            Tap("EndlessUI/EmergencyRepair/Close");
            Assert.DoesNotContain("EmergencyRepair", Run("show EndlessUI"));
            Assert.Null(Host.Find("Player"));
            Assert.Contains("Text \"你被击败了\"", Run("show EndlessFail"));

            Host.Run(BannerSeconds);
            Host.Run(6f);
            string screen = Run("show EndlessFail/EndofEndless");
            Assert.Contains("Wave \"2\"", screen);
            Assert.Contains("Repair\n    Cash \"- 500\"", screen.Replace("\r", ""));
            Assert.DoesNotContain("Banner", Run("show EndlessFail"));
            Assert.Equal(200, Account.Instance.SoftCurrency);
        }

        /// <summary>
        /// Restart reloads the endless scenes and resets the wave to 1 and the total kills to 0.
        /// Menu returns to GUI, unloads the endless scenes, clears EndlessManager.Instance and
        /// resets timeScale to 1.
        /// </summary>
        [Fact]
        public void TheResultScreenRestartsTheRunOrGoesBackToTheMenu()
        {
            Play();
            Run("damage Endless/Enemy1 100");
            LoseVehicle();
            Assert.Equal(1, EndlessManager.Instance.TotalWaveStats.Kills);
            Tap("EndlessFail/EndofEndless/Restart");
            Host.Run(1f);
            Assert.True(Loaded("Endless") && Loaded("EndlessFailAnimation"));
            Tap("LoadingScreen/OverLay/StartBattle");
            Assert.Equal(1, EndlessManager.Instance.CurrentWave);
            Assert.Equal(0, EndlessManager.Instance.TotalWaveStats.Kills);
            Assert.DoesNotContain("EndofEndless", Run("show EndlessFail"));

            LoseVehicle();
            Tap("EndlessFail/EndofEndless/Menu");
            Host.Run(1f);
            Assert.True(Loaded("GUI"));
            Assert.False(Loaded("Endless") || Loaded("Essentials"));
            Assert.Null(EndlessManager.Instance);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheFinishScreensShowTheClearedWaveAndTheRunsTotals()
        {
            Play();
            // At 1.5 the bonus is half the reward: 150 × 0.5 = 75, giving a total of 225. The shop
            // balance is then 50 from drops + 225 = 275.
            Database.Instance.GetTankData(Account.Instance.CurrentShipIndex).RewardMultiplier = 1.5f;
            ClearWave(2);
            Host.Run(3f);
            // Reward 100 + 2 kills x 25 and 1 gold; the bonus is paid with it.
            string cleared = Run("show EndlessClear/WaveComplete").Replace("\r", "");
            Assert.Contains("Reward\n    Cash \"+ 150\"\n    Gold \"+ 1\"", cleared);
            Assert.Contains("Bonus\n    Cash \"+ 75\"\n    Gold \"+ 0\"", cleared);
            Assert.Contains("Total\n    Cash \"+ 225\"\n    Gold \"+ 1\"", cleared);
            Assert.Contains("Shop\n    Cash \"275\"\n    Gold \"3\"", cleared);

            Tap("EndlessClear/WaveComplete/NextWave");
            Run("damage Endless/Enemy1 100");
            // Wave 2's stats count its kill, but its wave reward stays 0 because the wave was
            // never cleared.
            Assert.Equal(1, EndlessManager.Instance.CurrentWaveStats.Kills);
            Assert.Equal(0, EndlessManager.Instance.CurrentWaveStats.WaveRewardsSoft);
            LoseVehicle();
            Host.Run(6f);
            // Wave 1's reward, the 3 kills counted once; drops of both waves; the lost vehicle's repair.
            string failed = Run("show EndlessFail/EndofEndless").Replace("\r", "");
            Assert.Contains("Reward\n    Cash \"+ 100\"\n    Gold \"+ 1\"", failed);
            Assert.Contains("Bonus\n    Cash \"+ 50\"\n    Gold \"+ 0\"", failed);
            Assert.Contains("UnitsDestroyed\n    Cash \"+ 75\"", failed);
            Assert.Contains("ItemDrops\n    Cash \"+ 100\"\n    Gold \"+ 2\"", failed);
            Assert.Contains("Repair\n    Cash \"- 500\"", failed);
            Assert.Contains("Total\n    Cash \"+ -175\"\n    Gold \"+ 3\"", failed);
            Assert.Equal(325, Account.Instance.SoftCurrency);
            Assert.Equal(3, Account.Instance.HardCurrency);
        }
    }
}
