/*
 * Registers builders for the VictoryAnimation and DefeatAnimation scenes. Each builder makes a
 * root with a MissionFinishEvents component, a banner and a finish screen, both made with the
 * false flag, and assigns them to that component's enable and disable arrays. The banner's
 * EndAnimation starts a timer in OnEnable. When the timer ends it calls the listener that Banner
 * attached, which is the events component's own animation-finished method. FinishScreen fills a
 * MissionFinishUI with labels and rows, and adds the reward and ship bonus rows only for a
 * completed mission. The victory builder also adds campaign, special and daily completion screens
 * and the wrong-vehicle message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The VictoryAnimation and DefeatAnimation scenes: the banner animation that plays when the
    /// mission ends, then the finish screen with its rows, balances and end buttons (and, after a
    /// win, the screens for a finished campaign and the message for a next mission that needs
    /// another vehicle).
    /// </summary>
    public static class FinishScenes
    {
        /// <summary>
        /// Neither builder reads its Scene argument; the string key is what ties each builder to
        /// its scene.
        /// </summary>
        public static void Register()
        {
            World.AddBuilder("VictoryAnimation", BuildVictory);
            World.AddBuilder("DefeatAnimation", BuildDefeat);
        }

        /// <summary>
        /// The banner is built before the arrays are filled because they hold references to it. The
        /// same banner goes into both the normal and special completion arrays, so either kind of
        /// win shows this one banner.
        /// </summary>
        private static void BuildVictory(Scene scene)
        {
            GameObject root = Build.Root("Victory");
            MissionFinishEvents events = root.AddComponent<MissionFinishEvents>();
            // The listener is the events component's own method, so the banner's timer ending is
            // what calls MissionCompleteAnimationFinished.
            GameObject banner = Banner(root, "任务完成", events.MissionCompleteAnimationFinished);
            GameObject screen = FinishScreen(root, MissionFinishUI.eFailType.Complete);
            GameObject buttons = Build.Obj("Buttons", screen);
            EndButton(buttons, "Next", "下一个任务", GamePlayButtonUI.ButtonType.NextMission);
            EndButton(buttons, "Restart", "重玩", GamePlayButtonUI.ButtonType.RestartMission);
            EndButton(buttons, "Menu", "菜单", GamePlayButtonUI.ButtonType.LoadMenu);
            // The banner sits in both an enable array and the disable-after-animation array, while
            // the screen is only in the enable-after-animation array; both start with the false
            // flag, so neither shows until the events component switches it.
            events.enableOnMissionComplete = new[] { banner };
            events.enableOnSpecialMissionComplete = new[] { banner };
            events.enableAfterMissionCompleteAnimation = new[] { screen };
            events.disableAfterMissionCompleteAnimation = new[] { banner };

            // The completion screens are siblings of the finish screen under the root, all made
            // with the false flag. HigherDifficulty and HighestDifficulty are nested inside
            // CampaignCompleted, so in Unity they can only be active in the hierarchy while that
            // screen is.
            DifficultyFinished finished = root.AddComponent<DifficultyFinished>();
            finished.GameCompletedScreen = Build.Obj("CampaignCompleted", root, false);
            Build.Label(finished.GameCompletedScreen, "Title", "战役完成");
            finished.HigherDifficultyAvailable = Build.Obj("HigherDifficulty", finished.GameCompletedScreen, false);
            Build.Button(finished.HigherDifficultyAvailable, "NewDifficulty", "挑战更高难度", finished.LoadNewDifficulty);
            finished.CompletedHighestDifficulty = Build.Obj("HighestDifficulty", finished.GameCompletedScreen, false);
            Build.Label(finished.CompletedHighestDifficulty, "Text", "你已完成最高难度");
            // Missions and Menu sit directly on CampaignCompleted, outside both difficulty
            // children, so they show whichever of the two is switched on.
            Build.Button(finished.GameCompletedScreen, "Missions", "任务", finished.LoadMissions);
            Build.Button(finished.GameCompletedScreen, "Menu", "菜单", finished.LoadMainMenu);
            finished.SpecialCompletedScreen = Build.Obj("SpecialCompleted", root, false);
            Build.Label(finished.SpecialCompletedScreen, "Title", "特殊行动完成");
            Build.Button(finished.SpecialCompletedScreen, "Menu", "菜单", finished.LoadMainMenu);
            // The daily screen gets a Menu button and no title label.
            finished.DailyCompleteScreen = Build.Obj("DailyCompleted", root, false);
            Build.Button(finished.DailyCompleteScreen, "Menu", "菜单", finished.LoadMainMenu);

            MissionsScene.WrongMechMessage(root);
        }

        /// <summary>
        /// Uses the fail arrays instead of the complete ones and has no Next button. The defeat
        /// layout has only the banner and the finish screen, with no special-mission array and no
        /// completion screens.
        /// </summary>
        private static void BuildDefeat(Scene scene)
        {
            GameObject root = Build.Root("Defeat");
            MissionFinishEvents events = root.AddComponent<MissionFinishEvents>();
            GameObject banner = Banner(root, "任务失败", events.MissionFailAnimationFinished);
            GameObject screen = FinishScreen(root, MissionFinishUI.eFailType.Failed);
            GameObject buttons = Build.Obj("Buttons", screen);
            EndButton(buttons, "Restart", "重玩", GamePlayButtonUI.ButtonType.RestartMission);
            EndButton(buttons, "Menu", "菜单", GamePlayButtonUI.ButtonType.LoadMenu);
            events.enableOnMissionFail = new[] { banner };
            events.enableAfterMissionFailAnimation = new[] { screen };
            events.disableAfterMissionFailAnimation = new[] { banner };
        }

        /// <summary>
        /// The end animation: it plays when the object is switched on, and its last frame calls
        /// the scene's animation-finished method (as the clip's animation event would). The
        /// endless scenes' banners are the same.
        /// </summary>
        public static GameObject Banner(GameObject parent, string text, UnityAction onFinished)
        {
            // Made with the false flag, so EndAnimation's OnEnable, and with it the timer, starts
            // only when the events component switches the banner on; a banner built active would
            // start its timer on load.
            GameObject banner = Build.Obj("Banner", parent, false);
            Build.Label(banner, "Text", text);
            banner.AddComponent<EndAnimation>().OnFinished.AddListener(onFinished);
            return banner;
        }

        /// <summary>
        /// The three Difficultys entries pair a name with a colour: white, yellow and red, in that
        /// order.
        /// </summary>
        private static GameObject FinishScreen(GameObject root, MissionFinishUI.eFailType type)
        {
            GameObject screen = Build.Obj("FinishScreen", root, false);
            MissionFinishUI finish = screen.AddComponent<MissionFinishUI>();
            finish.FailType = type;
            finish.Difficultys = new[] {
                new MissionFinishUI.DifficultyInfo { Difficulty = "普通", Color = Color.white },
                new MissionFinishUI.DifficultyInfo { Difficulty = "困难", Color = Color.yellow },
                new MissionFinishUI.DifficultyInfo { Difficulty = "老兵", Color = Color.red }
            };
            finish.DifficultyText = Build.Label(screen, "Difficulty");
            finish.CurrentEpisodeText = Build.Label(screen, "Episode");
            finish.CurrentMissionText = Build.Label(screen, "Mission");
            // Only a completed mission gets MissionRewardBar and GoldenShipBonus; for a failure
            // this builder leaves those two fields unassigned.
            if (type == MissionFinishUI.eFailType.Complete)
            {
                finish.MissionRewardBar = Row(screen, "MissionReward", true);
                finish.GoldenShipBonus = Row(screen, "ShipBonus", true);
            }
            // The units destroyed and repair rows pass false, so they carry cash only and their
            // GoldText stays unset; item drops and total carry both labels.
            finish.UnitsDestroyedBar = Row(screen, "UnitsDestroyed", false);
            finish.ItemDropsBar = Row(screen, "ItemDrops", true);
            finish.RepairBar = Row(screen, "Repair", false);
            finish.TotalBar = Row(screen, "Total", true);
            // The balance is built by hand rather than through Row, so it has no CanvasGroup. Its
            // CashObject and GoldObject are the labels' own transforms.
            GameObject balance = Build.Obj("Balance", screen);
            finish.CurrentCurrency = new MissionFinishUI.StatsBar
            {
                CashText = Build.Label(balance, "Cash"),
                GoldText = Build.Label(balance, "Gold")
            };
            finish.CurrentCurrency.CashObject = finish.CurrentCurrency.CashText.transform;
            finish.CurrentCurrency.GoldObject = finish.CurrentCurrency.GoldText.transform;
            // The same RewardVideo slot gets a different label for each outcome, chosen by the
            // same type test as the reward rows.
            finish.RewardVideo = Build.UIButton(screen, "RewardVideo", type == MissionFinishUI.eFailType.Complete ? "双倍奖励" : "免费黄金");
            return screen;
        }

        /// <summary>
        /// A row of the finish screen: its cash (and gold) count, faded in when its turn comes.
        /// </summary>
        private static MissionFinishUI.StatsBar Row(GameObject screen, string name, bool gold)
        {
            GameObject row = Build.Obj(name, screen);
            // The CanvasGroup goes on the row object itself, so both labels fade together with it;
            // with gold false, GoldText is left null.
            MissionFinishUI.StatsBar bar = new MissionFinishUI.StatsBar { CanvasGroup = row.AddComponent<CanvasGroup>() };
            bar.CashText = Build.Label(row, "Cash");
            if (gold) bar.GoldText = Build.Label(row, "Gold");
            return bar;
        }

        /// <summary>
        /// The GamePlayButtonUI is added to the UIButton's own object and its Type is set at once.
        /// What the button does is chosen by that type; no click listener is added here.
        /// </summary>
        public static void EndButton(GameObject parent, string name, string label, GamePlayButtonUI.ButtonType type)
        {
            UIButton button = Build.UIButton(parent, name, label);
            button.gameObject.AddComponent<GamePlayButtonUI>().Type = type;
        }

        /// <summary>
        /// Stands in for the end animation's clip: once switched on it plays for Length seconds
        /// and then raises OnFinished, the clip's animation event.
        /// </summary>
        public class EndAnimation : MonoBehaviour
        {
            /// <summary>
            /// Seconds from OnEnable to OnFinished.
            /// </summary>
            public float Length = 2f;
            public UnityEvent OnFinished = new UnityEvent();

            /// <summary>
            /// Every enable starts a new coroutine, so switching the banner off and on restarts the
            /// wait. Deactivating the object stops the running coroutine, so an interrupted play
            /// never raises OnFinished.
            /// </summary>
            private void OnEnable()
            {
                StartCoroutine(Play());
            }

            private IEnumerator Play()
            {
                // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the wait does
                // not end.
                yield return new WaitForSeconds(Length);
                OnFinished.Invoke();
            }
        }
    }
}
