/*
 * Adds to the GUI scene the daily reward calendar and the daily missions menu, both inactive, plus
 * the hub buttons that open them. It also adds an active FeedBackManager whose coins fly toward
 * the hub's Cash and Gold objects. Register queues BuildDaily for "GUI". The calendar gets seven
 * rewards (six cash amounts, then one tank) and one day button per reward. The missions panel has
 * two slots, each with three difficulty buttons, a START button, a reroll button and a completed
 * marker, all wired to one DailyMissionsHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.DailyReward;
using WelbeVel.Tools;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The hub's daily side: the daily missions menu, the daily reward calendar with its flying
    /// coins, and the hub buttons that open them.
    /// </summary>
    public static class DailyScene
    {
        public static void Register()
        {
            World.AddBuilder("GUI", BuildDaily);
        }

        private static void BuildDaily(Scene scene)
        {
            // The calendar is built before DailyRewardInitialize so the initializer can be given
            // it right away.
            DailyRewardsUI rewards = BuildRewards(GuiScene.Hub);
            GuiScene.Hub.AddComponent<DailyRewardInitialize>().DailyRewardsUI = rewards;
            Build.MenuButton(GuiScene.Hub, "DailyBTN", "每日奖励", "DailyRewards");

            BuildMissions();
            Build.MenuButton(GuiScene.Hub, "DailyMissionsBTN", "每日任务", "DailyMissions");
        }

        private static DailyRewardsUI BuildRewards(GameObject hub)
        {
            GameObject menu = Build.Obj("DailyRewards", GuiScene.Canvas, false);
            DailyRewardsUI calendar = menu.AddComponent<DailyRewardsUI>();
            // This name must match both the menu object's name and the name the hub's DailyBTN
            // opens.
            calendar.DailyRewardMenuName = "DailyRewards";
            Build.Label(menu, "Title", "每日奖励");
            Build.Button(menu, "Close", "关闭", () => MenuManager.Instance.CloseMenu("DailyRewards"));

            GameObject holder = Build.Obj("Rewards", menu);
            List<RewardBase> rewards = new List<RewardBase>();
            // One cash reward per entry, ids Cash1 to Cash6, each ranging from the entry to 50
            // more: the third (index 2) is 200 to 250.
            int[] cash = { 100, 150, 200, 250, 300, 400 };
            for (int i = 0; i < cash.Length; i++)
            {
                MoneyReward money = holder.AddComponent<MoneyReward>();
                money.id = "Cash" + (i + 1);
                // _name and _icon are set by reflection, which reaches private fields up the class
                // chain and throws ArgumentException if a name is absent.
                Build.Set(money, "_name", "Daily Rewards/Cash");
                Build.Set(money, "_icon", Resources.Load<Sprite>("DailyRewards/Cash"));
                money.AmountMinMax = new MinMaxInt { Min = cash[i], Max = cash[i] + 50 };
                money.RewardPriority = 1;
                rewards.Add(money);
            }
            IAPReward tank = holder.AddComponent<IAPReward>();
            tank.id = "German_PanzerIV";
            Build.Set(tank, "_name", "Daily Rewards/Tank");
            Build.Set(tank, "_icon", Resources.Load<Sprite>("DailyRewards/German_PanzerIV"));
            tank.AmountMinMax = new MinMaxInt { Min = 1, Max = 2 };
            // The tank comes seventh, after the six cash rewards, and has a priority of 1000
            // against their 1.
            tank.RewardPriority = 1000;
            rewards.Add(tank);
            calendar.Rewards = rewards.ToArray();

            GameObject days = Build.Obj("Days", menu);
            days.transform.localPosition = new Vector3(0f, -5f, 0f);
            // The button array is sized to the reward count (seven here), and Day fills it in the
            // same index order as Rewards.
            calendar.RewardButtons = new DailyRewardCollectButton[rewards.Count];
            for (int i = 0; i < rewards.Count; i++)
            {
                calendar.RewardButtons[i] = Day(days, i);
            }

            // The feedback object sits directly under the canvas and stays active, unlike the
            // menus.
            GameObject feedback = Build.Obj("FeedBack", GuiScene.Canvas);
            FeedBackManager coins = feedback.AddComponent<FeedBackManager>();
            // The coin image starts inactive and carries the FeedBackObject that serves as the
            // prefab.
            coins.Prefab = Build.Add<Image>(feedback, "CashIcon", false).gameObject.AddComponent<FeedBackObject>();
            // Transform.Find returns null when there is no child of that name, so Cash and Gold
            // must already be direct children of the hub when this builder runs.
            coins.CashTarget = hub.transform.Find("Cash");
            coins.GoldTarget = hub.transform.Find("Gold");
            return calendar;
        }

        private static DailyRewardCollectButton Day(GameObject days, int index)
        {
            GameObject go = Build.Obj("Day" + (index + 1), days);
            // x = index * 2 - 6 spaces the days 2 units apart: Day1 at -6, Day4 at 0, Day7 at 6.
            go.transform.localPosition = new Vector3(index * 2f - 6f, 0f, 0f);
            DailyRewardCollectButton day = go.AddComponent<DailyRewardCollectButton>();
            day.close = Build.Label(go, "Locked", "未解锁").gameObject;
            day.open = Build.Label(go, "Open", "可领取").gameObject;
            day.done = Build.Label(go, "Done", "已领取").gameObject;
            day.DayText = Build.Label(go, "Day");
            day.ItemNameText = Build.Label(go, "Name");
            day.ItemAmountText = Build.Label(go, "Amount");
            day.Icons = new Image[] { Build.Add<Image>(go, "Icon") };
            day.Glow = Build.Add<Image>(go, "Glow");
            day.Cross = Build.Add<Image>(go, "Cross");
            UIButton claim = Build.UIButton(go, "Claim", "领取");
            day.Buttons = new UIButton[] { claim };
            // The claim button is listed in Buttons and also referenced by its GameObject as
            // ClaimButton.
            day.ClaimButton = claim.gameObject;
            day.Animator = go.AddComponent<Animator>();
            return day;
        }

        private static void BuildMissions()
        {
            GameObject menu = Build.Obj("DailyMissions", GuiScene.Canvas, false);
            Build.Button(menu, "Close", "关闭", () => MenuManager.Instance.CloseMenu("DailyMissions"));
            GameObject panel = Build.Obj("Panel", menu);
            DailyMissionsHandler handler = panel.AddComponent<DailyMissionsHandler>();
            // Missions 10 to 28: their asset names end in the two digits StartMission reads.
            handler.missions = Database.Instance.Missions.GetRange(9, 19).ToArray();
            handler.timers = new Text[] { Build.Label(panel, "Timer") };
            handler.refreshText = Build.Label(panel, "RefreshText", "完成的任务可以刷新").gameObject;
            handler.missionsCompletedText = Build.Label(panel, "MissionsCompleted", "今天的任务都完成了").gameObject;
            // The refresh hint and the all-completed message start hidden.
            handler.refreshText.SetActive(false);
            handler.missionsCompletedText.SetActive(false);

            GameObject slot1 = Build.Obj("Mission1", panel);
            GameObject slot2 = Build.Obj("Mission2", panel);
            handler.DescriptionComponentsMission1 = Slot(slot1, 1);
            handler.DescriptionComponentsMission2 = Slot(slot2, 2);
            // i is copied into difficulty so each lambda captures its own value (0, 1 or 2);
            // capturing the loop variable itself would hand every button the final value, 3.
            for (int i = 0; i < 3; i++)
            {
                int difficulty = i;
                // Find("Difficulty") depends on Slot having created that child, so Slot must run
                // before this loop.
                Build.UIButton(slot1.transform.Find("Difficulty").gameObject, Names[i], Labels[i]).onClick.AddListener(() => handler.SetMission1Difficulty(difficulty));
                Build.UIButton(slot2.transform.Find("Difficulty").gameObject, Names[i], Labels[i]).onClick.AddListener(() => handler.SetMission2Difficulty(difficulty));
            }
            // The START button's object is named "Unlock difficulty".
            Build.UIButton(slot1, "Unlock difficulty", "START").onClick.AddListener(handler.StartMission1);
            Build.UIButton(slot2, "Unlock difficulty", "START").onClick.AddListener(handler.StartMission2);
            UIButton reroll1 = Build.UIButton(slot1, "Reroll", "刷新");
            UIButton reroll2 = Build.UIButton(slot2, "Reroll", "刷新");
            reroll1.onClick.AddListener(handler.RefreshMission1);
            reroll2.onClick.AddListener(handler.RefreshMission2);
            // Index 0 belongs to slot 1 and index 1 to slot 2, the same order as rerollCounters.
            handler.rerollObj = new GameObject[] { reroll1.gameObject, reroll2.gameObject };
            handler.rerollCounters = new Text[] { Build.Label(reroll1.gameObject, "Count"), Build.Label(reroll2.gameObject, "Count") };
            handler.mission1Deactive = Build.Label(slot1, "Completed", "已完成").gameObject;
            handler.mission2Deactive = Build.Label(slot2, "Completed", "已完成").gameObject;
            // Both completed markers start hidden.
            handler.mission1Deactive.SetActive(false);
            handler.mission2Deactive.SetActive(false);
        }

        private static DailyMissionsHandler.Descriptions Slot(GameObject slot, int number)
        {
            // The header reads "MISSION 1" or "MISSION 2"; the empty "Difficulty" child made next
            // is filled later by the difficulty loop.
            Build.Label(Build.Obj("Mission", slot), "Text", "MISSION " + number);
            Build.Obj("Difficulty", slot);
            return new DailyMissionsHandler.Descriptions
            {
                missionName = Build.Label(slot, "Name"),
                missionDescription = Build.Label(slot, "Description"),
                missionOverview = Build.Label(slot, "Overview"),
                gold = Build.Label(slot, "Gold"),
                Money = Build.Label(slot, "Money")
            };
        }

        /// <summary>
        /// Names and Labels pair by index, and that index is also the difficulty value passed to
        /// the handler: 0 Normal, 1 Hard, 2 Veteran.
        /// </summary>
        private static readonly string[] Names = { "Normal", "Hard", "Veteran" };
        private static readonly string[] Labels = { "普通", "困难", "老兵" };
    }
}
