/*
 * Builds the customisation part of a garage panel. A root is shown or hidden by the GarageMenu's
 * ItemUnlocked event, under it sit three inactive tab panels made by Panel, and a UISwitchMenu
 * pairs each tab button with its panel. A Close button hides every panel. CostumizationButtonsUI
 * on the root gets the GarageMenu and the switch menu.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Customization;
using WelbeVel.Garage;
using WelbeVel.UI;

namespace Example
{
    /// <summary>
    /// The garage's customisation tabs (Weapons, Flags, Skins): each tab a page of SkinItem rows
    /// with its paging and buy buttons, and the video button of the skins.
    /// </summary>
    public static class CustomizationScene
    {
        public static void Add(GameObject garagePanel, GarageMenu garage)
        {
            GameObject root = Build.Obj("Customization", garagePanel);
            // The event's argument goes straight to SetActive, so the whole customisation root
            // follows it.
            garage.ItemUnlocked.AddListener(root.SetActive);
            GameObject tabs = Build.Obj("Tabs", root);
            GameObject panels = Build.Obj("Panels", root);

            WeaponsUI weapons = Panel<WeaponsUI>(panels, "WeaponsPanel");
            GameObject info = weapons.gameObject;
            weapons.NameText = Build.Label(info, "Name");
            weapons.DescriptionText = Build.Label(info, "Description");
            // Stat adds the caption label first, and the "Value" label is added after it in the
            // same row.
            weapons.DurationText = Build.Label(Stat(info, "Duration", "Duration"), "Value");
            weapons.CoolDown = Build.Label(Stat(info, "Cooldown", "Cooldown"), "Value");
            // Both stat bars start empty, at a fill amount of 0.
            weapons.Damage = Build.Fill(Stat(info, "Damage", "Damage"), "Bar", 0f);
            weapons.FireRate = Build.Fill(Stat(info, "FireRate", "Fire rate"), "Bar", 0f);
            // BuyButton already exists because Panel created it, so this line must come after the
            // Panel call.
            weapons.CurrentCurrency = Build.Add<Image>(weapons.BuyButton.gameObject, "Currency");
            FlagsUI flags = Panel<FlagsUI>(panels, "FlagsPanel");
            SkinUI skins = Panel<SkinUI>(panels, "SkinsPanel");
            skins.VideoAdButton = Build.UIButton(skins.gameObject, "Video", "免费");

            UISwitchMenu menu = tabs.AddComponent<UISwitchMenu>();
            // UIButtons and Menus pair by index (Weapons, Flags, Skins), so both arrays need the
            // same order and length.
            menu.UIButtons = new[] { Build.UIButton(tabs, "Weapons", "Weapons"), Build.UIButton(tabs, "Flags", "Flags"), Build.UIButton(tabs, "Skins", "Skins") };
            menu.Menus = new[] { (RectTransform)weapons.transform, (RectTransform)flags.transform, (RectTransform)skins.transform };
            // Close calls DisableAllMenus, which leaves no tab panel open.
            Build.Button(root, "Close", "关闭", menu.DisableAllMenus);

            CostumizationButtonsUI buttons = root.AddComponent<CostumizationButtonsUI>();
            buttons.GarageMenu = garage;
            buttons.buttonMenu = menu;
        }

        /// <summary>
        /// A tab panel, closed until its tab is tapped: four rows a page under Items.
        /// </summary>
        private static T Panel<T>(GameObject parent, string name) where T : CustomizationUI
        {
            GameObject go = Build.Obj(name, parent, false);
            // Adding a RectTransform replaces the plain Transform, and that is what lets Add cast
            // each panel's transform to RectTransform.
            go.AddComponent<RectTransform>();
            T panel = go.AddComponent<T>();
            // Four SkinItem rows make up a page, spawned under the "Items" child.
            panel.TotalItems = 4;
            panel.SkinItemPrefab = Resources.Load<SkinItem>("Garage/SkinItem");
            panel.SpawnParent = Build.Obj("Items", go).transform;
            panel.PageCountText = Build.Label(go, "Page");
            panel.PreviewButton = Build.UIButton(go, "Previous", "Previous");
            panel.NextButton = Build.UIButton(go, "Next", "Next");
            panel.BuyButton = Build.UIButton(go, "Buy", "");
            panel.HardCurrencyIcon = Resources.Load<Sprite>("UI/Gold");
            panel.SoftCurrencyIcon = Resources.Load<Sprite>("UI/Cash");
            return panel;
        }

        /// <summary>
        /// A weapon stat with its label first, the Text that WeaponsUI renames.
        /// </summary>
        private static GameObject Stat(GameObject parent, string name, string label)
        {
            GameObject stat = Build.Obj(name, parent);
            // The caption label is added first, so it is the first Text in the stat row.
            Build.Label(stat, "Label", label);
            return stat;
        }
    }
}
