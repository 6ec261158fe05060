/*
 * Registers a GUI-scene builder that makes a Showroom root holding the vehicle parent and a tagged
 * camera, then a Garage panel under GuiScene.Canvas. The panel's GarageMenu is wired to that
 * camera, touch panel and vehicle parent. Much of the panel is shown or hidden through
 * GarageMenu's boolean events, each listener being one object's SetActive, so the menu decides
 * what is visible. The three upgrade rows share one stat panel and one toggle group, whose button
 * array is filled to match them. Canvas is set by GuiScene's builder, so that builder has to run
 * before this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Garage;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The garage, the menu scene's main screen: the showroom with its camera, the vehicle browser
    /// with its buy buttons and labels, the upgrade rows with their stat panel, and the
    /// customisation tabs.
    /// </summary>
    public static class GarageScene
    {
        /// <summary>
        /// The garage menu; the hub's mission buttons, built later, follow its ItemUnlocked.
        /// </summary>
        public static GarageMenu Garage;

        public static void Register()
        {
            World.AddBuilder("GUI", BuildGarage);
        }

        private static void BuildGarage(Scene scene)
        {
            GameObject showroom = Build.Root("Showroom");
            GameObject vehicles = Build.Obj("Vehicles", showroom);
            GameObject cameraObject = Build.Obj("Camera", showroom);
            // The MainCamera tag makes this the camera Camera.main returns while it is the enabled
            // one carrying that tag.
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            ShopCamera shopCamera = cameraObject.AddComponent<ShopCamera>();

            GameObject panel = Build.Obj("Garage", GuiScene.Canvas);
            // One touch panel is given to both the shop camera and the menu, so both read input
            // from the same object.
            CameraTouchPanel touch = Build.Add<CameraTouchPanel>(panel, "TouchPanel");
            shopCamera.Target = vehicles;
            shopCamera.TouchPanel = touch;

            GarageMenu garage = panel.AddComponent<GarageMenu>();
            // Stored before the rest is wired; later builders get this same component and see the
            // fields filled in below.
            Garage = garage;
            garage.ID = "Shop";
            // Resources.Load returns null when no asset exists at that path, which would leave
            // BoatPrefab unset.
            garage.BoatPrefab = Resources.Load<GameObject>("Garage/GaragePlayer");
            garage.ItemParent = vehicles.transform;
            garage.ShopCamera = shopCamera;
            garage.CameraTouchPanel = touch;

            garage.ItemName = Build.Label(panel, "Name");
            // CurrentShipUI sits on the name label and writes to the same Text the menu holds as
            // ItemName.
            CurrentShipUI shipUI = garage.ItemName.gameObject.AddComponent<CurrentShipUI>();
            shipUI.NameTexts = new[] { garage.ItemName };
            shipUI.Flags = new[] { Build.Add<Image>(garage.ItemName.gameObject, "Flag") };
            GameObject locked = Build.Label(panel, "Locked", "未解锁").gameObject;
            // Itemlocked's bool goes straight into SetActive, so the locked label follows each
            // invocation; the or label under Buy follows the same event.
            garage.Itemlocked.AddListener(locked.SetActive);
            // This label is made inline and is reachable only through this listener.
            garage.DailyRewards.AddListener(Build.Label(panel, "DailyRewardsOnly", "从每日奖励获得").gameObject.SetActive);
            garage.PreviousButton = Build.UIButton(panel, "Previous", "<");
            garage.NextButton = Build.UIButton(panel, "Next", ">");

            GameObject price = Build.Obj("Price", panel);
            PriceLabel(price, "Gold", CurrencyType.HardCurrency, garage);
            PriceLabel(price, "Cash", CurrencyType.SoftCurrency, garage);
            // Price and Buy follow IAPOnlyInvert while Store follows IAPOnly, so the currency
            // purchase area and the store buttons are driven by opposite events.
            garage.IAPOnlyInvert.AddListener(price.SetActive);
            GameObject buy = Build.Obj("Buy", panel);
            garage.IAPOnlyInvert.AddListener(buy.SetActive);
            // Both purchase buttons get an empty label here.
            garage.HardCurrencyButton = Build.UIButton(buy, "Gold", "");
            garage.Itemlocked.AddListener(Build.Label(buy, "OR", "or").gameObject.SetActive);
            garage.SoftCurrencyButton = Build.UIButton(buy, "Cash", "");
            Store(panel, garage);

            // The weapon icon points at the same GarageMenu as the rest of the panel.
            CurrentWeaponUI weapon = Build.Obj("Weapon", panel).AddComponent<CurrentWeaponUI>();
            weapon.GarageMenu = garage;
            weapon.Glow = Build.Add<Image>(weapon.gameObject, "Glow");
            weapon.Image = Build.Add<Image>(weapon.gameObject, "Icon");

            GameObject upgrades = Build.Obj("Upgrades", panel);
            // The whole upgrades block, including its toggle group and stat panel, is shown or
            // hidden by ItemUnlocked.
            garage.ItemUnlocked.AddListener(upgrades.SetActive);
            UIToggleGroup toggles = upgrades.AddComponent<UIToggleGroup>();
            ShipStatsUI stats = Build.Add<ShipStatsUI>(upgrades, "Stats");
            stats.LevelText = Build.Label(stats.gameObject, "Level");
            stats.ValueText = Build.Label(stats.gameObject, "Value");
            stats.LevelBar = Build.Fill(stats.gameObject, "Bar", 0f);
            // Rows get ToggleGroupIndex 0 to 2 in array order, so each index equals the row's
            // position in UpgradeItemUI, which the loop below relies on when it copies buttons by
            // position.
            garage.UpgradeItemUI = new[] {
                UpgradeRow(upgrades, "Gun", "火力", UpgradeSlotType.PrimairyGun, 0, garage, stats),
                UpgradeRow(upgrades, "Armor", "装甲", UpgradeSlotType.Armor, 1, garage, stats),
                UpgradeRow(upgrades, "Speed", "速度", UpgradeSlotType.Speed, 2, garage, stats)
            };
            // Sized from the rows to keep them one-to-one: button i is row i's own UIButton, found
            // with GetComponent because UpgradeRow added UpgradeItemUI to the button's object.
            toggles.UIButtons = new UIButton[garage.UpgradeItemUI.Length];
            for (int i = 0; i < toggles.UIButtons.Length; i++)
            {
                toggles.UIButtons[i] = garage.UpgradeItemUI[i].GetComponent<UIButton>();
                garage.UpgradeItemUI[i].UIToggleGroup = toggles;
            }
            // The customisation tabs are added last, under the same panel and menu.
            CustomizationScene.Add(panel, garage);
        }

        /// <summary>
        /// The store buttons of an IAP-only vehicle, shown through IAPOnly; closed until then, as
        /// the special button needs a vehicle with a product when it is enabled.
        /// </summary>
        private static void Store(GameObject panel, GarageMenu garage)
        {
            GameObject store = Build.Obj("Store", panel, false);
            garage.IAPOnly.AddListener(store.SetActive);
            Build.UIButton(store, "Shop").gameObject.AddComponent<IAPShopButton>().GarageMenu = garage;
            // The price, modifier, timer and offer panel are all children of the Special button.
            // RewardModifier's label sits inside RewardModifierObject, so hiding that object hides
            // the text too.
            IAPSpecialButton special = Build.UIButton(store, "Special").gameObject.AddComponent<IAPSpecialButton>();
            special.GarageMenu = garage;
            special.PriceText = Build.Label(special.gameObject, "Price");
            special.RewardModifierObject = Build.Obj("RewardModifier", special.gameObject);
            special.RewardModifier = Build.Label(special.RewardModifierObject, "Text");
            special.TimerText = Build.Label(Build.Obj("Timer", special.gameObject), "Text");
            special.SpecialOfferGameObject = Build.Obj("SpecialOfferPanel", special.gameObject);
        }

        private static void PriceLabel(GameObject parent, string name, CurrencyType currency, GarageMenu garage)
        {
            // The Text goes on the same object as ItemPriceUI; the Gold and Cash labels differ
            // only in their currency.
            ItemPriceUI label = Build.Obj(name, parent).AddComponent<ItemPriceUI>();
            label.Currency = currency;
            label.CurrencyText = label.gameObject.AddComponent<Text>();
            label.GarageMenu = garage;
        }

        /// <summary>
        /// A row is its own toggle button, with five level bars and an upgrade button showing the
        /// currency of the next level's price.
        /// </summary>
        private static UpgradeItemUI UpgradeRow(GameObject parent, string name, string label, UpgradeSlotType slot, int index, GarageMenu garage, ShipStatsUI stats)
        {
            // The button made with the row's label doubles as its toggle, so UpgradeItemUI sits on
            // the button's object.
            UpgradeItemUI row = Build.UIButton(parent, name, label).gameObject.AddComponent<UpgradeItemUI>();
            row.SlotType = slot;
            row.ToggleGroupIndex = index;
            row.GarageMenu = garage;
            row.ShipStatsUI = stats;
            row.LockedColor = Color.grey;
            row.UnlockedColor = Color.green;
            GameObject bars = Build.Obj("Bars", row.gameObject);
            // One bar image per level, sized by Account.MaxUpgradeLevel; names run from Bar1 up to
            // that count.
            row.UpgradeBarImages = new Image[Account.MaxUpgradeLevel];
            for (int i = 0; i < row.UpgradeBarImages.Length; i++) row.UpgradeBarImages[i] = Build.Add<Image>(bars, "Bar" + (i + 1));
            // An empty array rather than null, so a loop over UpgradeText finds nothing.
            row.UpgradeText = new Text[0];
            row.UpradeButton = Build.UIButton(row.gameObject, "Upgrade", "");
            // Both icons are children of the upgrade button, so they follow its visibility.
            row.GoldIcon = Build.Add<Image>(row.UpradeButton.gameObject, "Gold").gameObject;
            row.MoneyIcon = Build.Add<Image>(row.UpradeButton.gameObject, "Cash").gameObject;
            return row;
        }
    }
}
