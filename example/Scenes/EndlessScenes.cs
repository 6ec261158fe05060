/*
 * Registers four builders. One adds an Endless button to a new Modes group on the GUI hub. The
 * others build roots in the Endless, EndlessClearAnimation and EndlessFailAnimation scenes, and
 * Build.Root keeps those roots inactive until pending roots are activated. The clear and fail
 * builders mirror each other. Each has an EndlessEventsHandler and a FinishScenes banner whose
 * finish calls the handler. Each also has an inactive EndlessFinishUI screen from Screen, whose
 * rows come from Bar. In each scene, the handler's lists for the other event are set to empty
 * arrays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The Endless mode: the menu's Endless button; the Endless scene with its EndlessManager and
    /// the emergency-repair prompt; the EndlessClearAnimation scene with the wave-cleared banner
    /// and the wave-complete screen with its double-reward button; the EndlessFailAnimation scene
    /// with the defeat banner and the end-of-run screen.
    /// </summary>
    public static class EndlessScenes
    {
        public static void Register()
        {
            World.AddBuilder("GUI", BuildButton);
            World.AddBuilder("Endless", BuildEndless);
            World.AddBuilder("EndlessClearAnimation", BuildClear);
            World.AddBuilder("EndlessFailAnimation", BuildFail);
        }

        private static void BuildButton(Scene scene)
        {
            GameObject modes = Build.Obj("Modes", GuiScene.Hub);
            // GarageScene.Garage must exist when this runs; the Modes group is then shown or
            // hidden by ItemUnlocked's value.
            GarageScene.Garage.ItemUnlocked.AddListener(modes.SetActive);
            // PlayEndless sits on the Endless button's own object.
            Build.UIButton(modes, "Endless", "无尽模式").gameObject.AddComponent<PlayEndless>();
        }

        private static void BuildEndless(Scene scene)
        {
            GameObject root = Build.Root("Endless");
            // The spawn point is a child of the Endless root and is handed to EndlessManager.
            root.AddComponent<EndlessManager>().PlayerSpawn = Build.Obj("PlayerSpawn", root).transform;

            GameObject ui = Build.Root("EndlessUI");
            // The repair prompt starts hidden, and its Close button calls the prompt's own
            // EmergencyRepair.Close.
            GameObject prompt = Build.Obj("EmergencyRepair", ui, false);
            EmergencyRepair repair = prompt.AddComponent<EmergencyRepair>();
            Build.Label(prompt, "Message", "紧急维修");
            Build.Button(prompt, "Close", "关闭", repair.Close);
        }

        private static void BuildClear(Scene scene)
        {
            GameObject root = Build.Root("EndlessClear");
            EndlessEventsHandler handler = root.AddComponent<EndlessEventsHandler>();
            // When the banner finishes, it calls WaveClearedAnimationFinished.
            GameObject banner = FinishScenes.Banner(root, "波次完成", handler.WaveClearedAnimationFinished);
            // The same banner is shown at wave end and hidden once the clear animation finishes.
            handler.EnableOnWaveEnd = new[] { banner };
            handler.DisableOnWaveClearAnimationFinished = new[] { banner };
            handler.EnableOnWaveFailed = new GameObject[0];
            handler.DisableOnWaveFailedAnimationFinished = new GameObject[0];

            // This screen is marked Complete, and the fail screen is marked Failed.
            EndlessFinishUI screen = Screen(root, "WaveComplete", MissionFinishUI.eFailType.Complete);
            screen.SpecialWeaponShopCurrency = Bar(screen.gameObject, "Shop");
            screen.RepairVideo = Build.UIButton(screen.gameObject, "Repair", "免费维修");
            // Pulse is a child of the repair button.
            screen.RepairPulse = Build.Obj("Pulse", screen.RepairVideo.gameObject);
            screen.RewardVideo = Build.UIButton(screen.gameObject, "RewardVideo", "双倍奖励");
            FinishScenes.EndButton(screen.gameObject, "NextWave", "下一波", GamePlayButtonUI.ButtonType.NextWave);
            FinishScenes.EndButton(screen.gameObject, "Quit", "结束", GamePlayButtonUI.ButtonType.QuitEndless);
        }

        private static void BuildFail(Scene scene)
        {
            GameObject root = Build.Root("EndlessFail");
            EndlessEventsHandler handler = root.AddComponent<EndlessEventsHandler>();
            GameObject banner = FinishScenes.Banner(root, "你被击败了", handler.WaveFailedAnimationFinished);
            handler.EnableOnWaveFailed = new[] { banner };
            handler.DisableOnWaveFailedAnimationFinished = new[] { banner };
            handler.EnableOnWaveEnd = new GameObject[0];
            handler.DisableOnWaveClearAnimationFinished = new GameObject[0];

            EndlessFinishUI screen = Screen(root, "EndofEndless", MissionFinishUI.eFailType.Failed);
            // Only the end-of-run screen has the units-destroyed, item-drops and repair rows.
            screen.UnitsDestroyedBar = Bar(screen.gameObject, "UnitsDestroyed");
            screen.ItemDropsBar = Bar(screen.gameObject, "ItemDrops");
            screen.RepairBar = Bar(screen.gameObject, "Repair");
            FinishScenes.EndButton(screen.gameObject, "Restart", "重新开始", GamePlayButtonUI.ButtonType.ReplayEndless);
            FinishScenes.EndButton(screen.gameObject, "Menu", "主菜单", GamePlayButtonUI.ButtonType.LoadMenu);
            SocialScene.Leaderboard(screen.gameObject, true);
        }

        /// <summary>
        /// A finish screen (a menu) with the wave number, the reward, bonus and total rows and the
        /// current currency.
        /// </summary>
        private static EndlessFinishUI Screen(GameObject parent, string name, MissionFinishUI.eFailType failType)
        {
            // The screen starts inactive under the scene root.
            GameObject go = Build.Obj(name, parent, false);
            EndlessFinishUI screen = go.AddComponent<EndlessFinishUI>();
            screen.FailType = failType;
            screen.CurrentEpisodeText = Build.Label(go, "Wave");
            screen.MissionRewardBar = Bar(go, "Reward");
            screen.GoldenShipBonus = Bar(go, "Bonus");
            screen.TotalBar = Bar(go, "Total");
            screen.CurrentCurrency = Bar(go, "Currency");
            return screen;
        }

        private static MissionFinishUI.StatsBar Bar(GameObject parent, string name)
        {
            GameObject go = Build.Obj(name, parent);
            // Each bar is a row named after the stat, holding a "Cash" and a "Gold" label.
            return new MissionFinishUI.StatsBar { CashText = Build.Label(go, "Cash"), GoldText = Build.Label(go, "Gold") };
        }
    }
}
