/*
 * Registers a GUI-scene builder that adds a hub button for the mine and builds the GoldMine menu,
 * with the false flag, under GuiScene.Canvas, so GuiScene's builder must already have set Canvas
 * and Hub. GoldMineManager's tab buttons and tabs are assigned through Build.Set by field name.
 * The mine tab holds a GemMineUI wired to its gem templates, point markers, cart, texts and
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.GemMine;

namespace Example
{
    /// <summary>
    /// The gold mine screen of the menu: its mine and reward tabs, the mine tab holding the gem
    /// mine (cart, gems, texts, buy and collect buttons), opened from the hub.
    /// </summary>
    public static class GemMineScene
    {
        public static void Register()
        {
            World.AddBuilder("GUI", BuildGoldMine);
        }

        private static void BuildGoldMine(Scene scene)
        {
            // The button is added before the GoldMine object exists; the name passed last is the
            // same string the menu object is given next.
            Build.MenuButton(GuiScene.Hub, "GoldMine_BTN", "金矿", "GoldMine");

            GameObject goldMine = Build.Obj("GoldMine", GuiScene.Canvas, false);
            GoldMineManager manager = goldMine.AddComponent<GoldMineManager>();
            // These four fields are named by string, unlike the direct assignments used for
            // GemMineUI below.
            Build.Set(manager, "btMine", Build.UIButton(goldMine, "Mine_BTN", "矿场"));
            Build.Set(manager, "btReward", Build.UIButton(goldMine, "Reward_BTN", "奖励"));
            GameObject mineTab = Build.Obj("MineTab", goldMine);
            GameObject rewardTab = Build.Obj("RewardTab", goldMine);
            Build.Set(manager, "tabMine", mineTab);
            Build.Set(manager, "tabReward", rewardTab);
            Build.Back(goldMine);

            GemMineUI mine = Build.Obj("GemMine", mineTab).AddComponent<GemMineUI>();
            // Templates is made with the false flag, so the three gem templates, valued 10, 25 and
            // 50, sit under a hidden parent.
            GameObject templates = Build.Obj("Templates", mine.gameObject, false);
            mine.GemsPrefabs = new[] { Gem(templates, 10), Gem(templates, 25), Gem(templates, 50) };
            mine.ProductId = "GemMine";
            mine.StartPoint = Rect(mine.gameObject, "StartPoint", Vector3.zero);
            // StartPoint is at the local origin and EndPoint at x 400, so the two markers are 400
            // local units apart on x.
            mine.EndPoint = Rect(mine.gameObject, "EndPoint", new Vector3(400f, 0f, 0f));
            mine.Cart = Rect(mine.gameObject, "Cart", Vector3.zero);
            // Four images named CartGem1 to CartGem4, all children of the cart so they move with
            // it.
            mine.CartGems = new RectTransform[4];
            for (int i = 0; i < mine.CartGems.Length; i++) mine.CartGems[i] = Build.Add<Image>(mine.Cart.gameObject, "CartGem" + (i + 1)).rectTransform;
            mine.GemImageSpawn = Rect(mine.gameObject, "Gems", Vector3.zero);
            mine.InCardText = Build.Label(mine.gameObject, "InCart");
            mine.RemainingTimeText = Build.Label(mine.gameObject, "TimeLeft");
            mine.NextGemTimeText = Build.Label(mine.gameObject, "NextGem");
            mine.GemMineCurrentState = Build.Label(mine.gameObject, "State");
            mine.PriceText = Build.Label(mine.gameObject, "Price");
            mine.BuyButton = Build.UIButton(mine.gameObject, "Buy_BTN", "购买");
            mine.CollectGemsButton = Build.UIButton(mine.gameObject, "Collect_BTN", "收集");
        }

        private static GemItemUI Gem(GameObject parent, int value)
        {
            Image image = Build.Add<Image>(parent, "Gem" + value);
            GemItemUI gem = image.gameObject.AddComponent<GemItemUI>();
            gem.Value = value;
            gem.GemImage = image;
            return gem;
        }

        private static RectTransform Rect(GameObject parent, string name, Vector3 position)
        {
            // The position is local, relative to the parent object.
            RectTransform rect = Build.Obj(name, parent).AddComponent<RectTransform>();
            rect.localPosition = position;
            return rect;
        }
    }
}
