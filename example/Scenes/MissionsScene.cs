/*
 * Builds the missions part of the GUI scene when it loads: Register queues BuildMenus with World
 * for the scene named GUI. BuildMenus adds the hub buttons and builds the campaign and special
 * menus through Menu. It then hands each menu's objects to that menu's select screen through Wire.
 * Menu creates the objects under fixed names, and Wire and BuildMenus find them again by those
 * names, so a name changed in one place must change in the others.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The GUI scene's missions menus: the campaign's episodes and missions, the special missions,
    /// and the message for a mission that needs another vehicle.
    /// </summary>
    public static class MissionsScene
    {
        /// <summary>
        /// The first mission of each campaign episode.
        /// </summary>
        private static readonly int[] EpisodeStarts = { 1, 4, 11, 18, 25, 29, 36 };

        /// <summary>
        /// Only queues the builder; nothing is created until a scene named GUI loads and World runs
        /// its builders.
        /// </summary>
        public static void Register()
        {
            World.AddBuilder("GUI", BuildMenus);
        }

        private static void BuildMenus(Scene scene)
        {
            // The listener is SetActive, so each hub button is shown or hidden with the bool that
            // the garage's ItemUnlocked event passes. The last argument is the same string as the
            // name of the menu object built below.
            GarageScene.Garage.ItemUnlocked.AddListener(Build.MenuButton(GuiScene.Hub, "Missions_BTN", "战役", "Missions").gameObject.SetActive);
            GarageScene.Garage.ItemUnlocked.AddListener(Build.MenuButton(GuiScene.Hub, "SpecialMissions_BTN", "特殊行动", "SpecialMissions").gameObject.SetActive);

            List<ButtonStateGroup> buttons;
            // The campaign menu holds 39 missions spread over the seven episodes that
            // EpisodeStarts begins, with seven empty episode titles. buttons comes back with the
            // mission buttons in mission order.
            GameObject missions = Menu("Missions", EpisodeStarts, 39, 7, out buttons);
            // Episodes is the child that Menu creates, so the select screen sits on the tab
            // object.
            CanPlayMission campaign = missions.transform.Find("Episodes").gameObject.AddComponent<CanPlayMission>();
            Wire(campaign, missions, buttons);
            // The start button calls StartMission on the component just wired. Both menus use the
            // same child name, since each lives under its own menu.
            Build.Button(missions, "MISSIONS_BTN (1)", "Start", campaign.StartMission);
            GameObject powerUps = Build.Obj("PowerUps", missions);
            // Only the campaign menu gets these three power-ups; the special missions menu has
            // none.
            PowerUp(powerUps, SpecialType.Repair, "维修", 50);
            PowerUp(powerUps, SpecialType.Airstrike, "空袭", 80);
            PowerUp(powerUps, SpecialType.Flamethrower, "火焰喷射器", 60);

            // There is one episode starting at mission 1, so all five special mission buttons land
            // on the first panel.
            GameObject specials = Menu("SpecialMissions", new[] { 1 }, 5, 1, out buttons);
            CanPlaySpecialMission special = specials.transform.Find("Episodes").gameObject.AddComponent<CanPlaySpecialMission>();
            Wire(special, specials, buttons);
            Build.Button(specials, "MISSIONS_BTN (1)", "Start", special.StartMission);

            // Built on the canvas, outside both menus.
            WrongMechMessage(GuiScene.Canvas);
        }

        /// <summary>
        /// The message that the next mission needs another vehicle, closed by its OK; the menu and
        /// the Victory scene each hold one.
        /// </summary>
        public static void WrongMechMessage(GameObject parent)
        {
            // Starts inactive. The OK button closes the message by the same name it is created
            // under.
            GameObject wrongMech = Build.Obj("WrongMechMessage", parent, false);
            Build.Label(wrongMech, "Message", "这个任务需要更强的机甲");
            Build.Button(wrongMech, "OK", "确定", () => MenuManager.Instance.CloseMenu("WrongMechMessage"));
        }

        /// <summary>
        /// A missions menu: the episode tabs and panels with the mission buttons, the difficulty
        /// toggles, the description panel and the unlock button.
        /// </summary>
        private static GameObject Menu(string name, int[] episodeStarts, int missionCount, int titles, out List<ButtonStateGroup> buttons)
        {
            // Created inactive on the canvas, under the same name the hub button passes.
            GameObject menu = Build.Obj(name, GuiScene.Canvas, false);
            Build.Back(menu);

            GameObject episodes = Build.Obj("Episodes", menu);
            UISwitchMenu switchMenu = episodes.AddComponent<UISwitchMenu>();
            List<UIButton> tabs = new List<UIButton>();
            List<RectTransform> panels = new List<RectTransform>();
            // Each episode gets one tab and one hidden panel, added to the two lists in the same
            // order so that tab i and panel i share an index.
            for (int i = 0; i < episodeStarts.Length; i++)
            {
                UIButton tab = Build.UIButton(episodes, "Tab" + (i + 1));
                tab.Text = Build.Label(tab.gameObject, "Button", "EPISODE " + (i + 1));
                tabs.Add(tab);
                panels.Add(Build.Obj("Episode" + (i + 1), episodes, false).AddComponent<RectTransform>());
            }
            switchMenu.UIButtons = tabs.ToArray();
            switchMenu.Menus = panels.ToArray();
            // An empty label that Wire later finds at Episodes/EpisodeNumber.
            Build.Label(episodes, "EpisodeNumber");

            buttons = new List<ButtonStateGroup>();
            int episode = 0;
            for (int n = 1; n <= missionCount; n++)
            {
                // The episode advances once n reaches the next episode's first mission, at most
                // one step per mission, so EpisodeStarts must rise. With starts 1, 4, 11, missions
                // 1 to 3 go to panel 0, 4 to 10 to panel 1, and 11 onward to panel 2. After the
                // last start, every remaining mission stays on the last panel. The first start is
                // never tested, so missions before the second start always go to panel 0.
                if (episode + 1 < episodeStarts.Length && n >= episodeStarts[episode + 1]) episode++;
                buttons.Add(MissionButton(panels[episode].gameObject, n));
            }

            // Hard and Veteran each carry a hidden completed marker and a hidden locked marker,
            // and Normal only a completed one. Wire looks these up by exactly these paths.
            GameObject difficulty = Build.Obj("Difficulty", menu);
            UIButton normal = Build.UIButton(difficulty, "Normal", "普通");
            Build.Obj("NormalCompleted", normal.gameObject, false);
            UIButton hard = Build.UIButton(difficulty, "HardBTN", "困难");
            Build.Obj("HardCompleted", hard.gameObject, false);
            Build.Obj("HardLocked", hard.gameObject, false);
            UIButton veteran = Build.UIButton(difficulty, "VeteranBTN", "老兵");
            Build.Obj("VeteranCompleted", veteran.gameObject, false);
            Build.Obj("VeteranLocked", veteran.gameObject, false);
            difficulty.AddComponent<UIToggleGroup>().UIButtons = new[] { normal, hard, veteran };

            GameObject description = Build.Obj("Description", menu);
            MissionDescriptions descriptions = description.AddComponent<MissionDescriptions>();
            MissionDescriptions.Components texts = descriptions.DescriptionComponents;
            texts.episodeTitle = Build.Label(description, "EpisodeTitle");
            texts.missionNumber = Build.Label(description, "MissionNumber");
            texts.missionTitle = Build.Label(description, "MissionTitle");
            texts.missionDescription = Build.Label(description, "MissionDescription");
            texts.missionOverview = Build.Label(description, "MissionOverview");
            texts.gold = Build.Label(description, "Gold");
            texts.money = Build.Label(description, "Money");
            // One empty title per episode: seven for the campaign and one for the specials,
            // matching the episode counts the callers pass.
            for (int i = 0; i < titles; i++) descriptions.episodeTitlesData.Add("");

            // Wire finds this button by its name, spaces included.
            Build.UIButton(menu, "Unlock difficulty", "UNLOCK DIFFICULTY");
            return menu;
        }

        /// <summary>
        /// A special power for sale (the price is ten times the one given) with its stock.
        /// </summary>
        private static void PowerUp(GameObject parent, SpecialType type, string name, int price)
        {
            // The button is named after the enum value, so each SpecialType gets its own child
            // name.
            UIButton button = Build.UIButton(parent, type.ToString(), name);
            PurchaseSpecialPower purchase = button.gameObject.AddComponent<PurchaseSpecialPower>();
            purchase.SpecialType = type;
            purchase.Price = price;
            purchase.PriceText = Build.Label(button.gameObject, "Price");
            // The stock count's Text goes on the Stock object itself, not on a child label.
            SpecialPowerNotification stock = Build.Add<SpecialPowerNotification>(button.gameObject, "Stock");
            stock.SpecialType = type;
            stock.NotificationText = stock.gameObject.AddComponent<Text>();
        }

        private static ButtonStateGroup MissionButton(GameObject panel, int number)
        {
            // Every state object starts hidden; the Locked child serves as the inactive state.
            ButtonStateGroup button = Build.Add<ButtonStateGroup>(panel, "Mission" + number);
            button.Text = Build.Label(button.gameObject, "Text");
            button.ActiveObject = Build.Obj("Active", button.gameObject, false);
            button.SelectedObject = Build.Obj("Selected", button.gameObject, false);
            button.InActiveObject = Build.Obj("Locked", button.gameObject, false);
            return button;
        }

        /// <summary>
        /// Sets the select screen's fields to the objects of its menu (the same for both screens).
        /// </summary>
        private static void Wire(MonoBehaviour screen, GameObject menu, List<ButtonStateGroup> buttons)
        {
            // Each Find uses a path that Menu built. A renamed child makes Find return null, and
            // the GetComponent or gameObject call after it then throws. Fields are set by name
            // through Build.Set, so these strings must match the screen component's field names.
            Transform difficulty = menu.transform.Find("Difficulty");
            Build.Set(screen, "buttons", buttons);
            Build.Set(screen, "DifficultyToggleGroup", difficulty.GetComponent<UIToggleGroup>());
            Build.Set(screen, "EpisodeNumber", menu.transform.Find("Episodes/EpisodeNumber").GetComponent<Text>());
            Build.Set(screen, "NormalCompleted", difficulty.Find("Normal/NormalCompleted").gameObject);
            Build.Set(screen, "HardCompleted", difficulty.Find("HardBTN/HardCompleted").gameObject);
            Build.Set(screen, "VeteranCompleted", difficulty.Find("VeteranBTN/VeteranCompleted").gameObject);
            Build.Set(screen, "HardLocked", difficulty.Find("HardBTN/HardLocked").gameObject);
            Build.Set(screen, "VeteranLocked", difficulty.Find("VeteranBTN/VeteranLocked").gameObject);
            Build.Set(screen, "HardButton", difficulty.Find("HardBTN").GetComponent<UIButton>());
            Build.Set(screen, "VeteranButton", difficulty.Find("VeteranBTN").GetComponent<UIButton>());
            // The unlock button goes into the field named UnlockMissionVideoAd.
            Build.Set(screen, "UnlockMissionVideoAd", menu.transform.Find("Unlock difficulty").GetComponent<UIButton>());
        }
    }
}
