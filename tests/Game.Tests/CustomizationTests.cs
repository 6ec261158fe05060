/*
 * Garage customization UI tests. They tap through the flags, skins and weapons tabs with Host,
 * then check what the garage vehicle shows, the gold left on Account and what was saved. The
 * static helpers read the live vehicle from the "Shop" selector, the Sherman's saved stats, and
 * the unlock lists kept as XML string lists in SecurePlayerPrefs. Each test seeds HardCurrency
 * before StartGame. It then opens a tab with Open and taps rows with TapRow, so the tab's panel
 * exists before any row is looked up.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Garage;
using WelbeVel.Serialize;
using Xunit;

namespace Game.Tests
{
    public class CustomizationTests : GameTest
    {
        /// <summary>
        /// Prefix of every panel path. A tab's panel sits under it by name, e.g. FlagsPanel or
        /// SkinsPanel.
        /// </summary>
        private const string Panels = "Canvas/Garage/Customization/Panels/";

        /// <summary>
        /// Read again on each use, so it follows whatever item the "Shop" selector holds at that
        /// moment, including previews.
        /// </summary>
        private static GaragePlayer Vehicle
        {
            get { return ItemSelect<GaragePlayer>.GetInstance("Shop").CurrentItem; }
        }

        private static string FlagShown
        {
            // Passing true also searches inactive children, so the flag is found even while
            // switched off. The texture name comes from the renderer's own material.
            get { return Vehicle.GetComponentInChildren<Flag>(true).GetComponent<Renderer>().material.mainTexture.name; }
        }

        private static string SkinShown
        {
            // Gives the material's name, so checks compare against names like
            // US_M4_Sherman_Desert.
            get { return Vehicle.GetComponentInChildren<VariableMaterials>().GetComponent<Renderer>().sharedMaterial.name; }
        }

        private static ShipStats Saved
        {
            // The stats stored for the Sherman, the vehicle every test here customizes.
            get { return SavedStats("US_M4_Sherman"); }
        }

        private static List<string> Unlocked(string key)
        {
            // The list order matches the order items were obtained, as the ordered comparisons
            // below show, e.g. Winter before Desert.
            return SerializeToString.XmlDeserializeFromString<List<string>>(SecurePlayerPrefs.GetString(key));
        }

        /// <summary>
        /// The rows share one name, so a row's button is tapped through its place on the page.
        /// </summary>
        private static void TapRow(string panel, int row, string button)
        {
            // Tap's result is asserted, with the button name as the failure message. One frame is
            // then stepped before the caller checks anything.
            Assert.True(Host.Tap(Host.Find(Panels + panel + "/Items").transform.GetChild(row).Find(button).gameObject), button);
            Host.Step();
        }

        /// <summary>
        /// Waits first past the flag's off-and-on a second after the vehicles spawn.
        /// </summary>
        private static void Open(string tab)
        {
            Run("wait 0.2");
            Tap("Canvas/Garage/Customization/Tabs/" + tab);
        }

        /// <summary>
        /// Starting at 450 gold, two flags at 200 each leave 50 (450 - 200 - 200). That is too
        /// little for the third row on page 2, so the failed purchase changes neither the balance
        /// nor the unlock list.
        /// </summary>
        [Fact]
        public void FlagsPageAndArePreviewedBoughtAndEquipped()
        {
            PlayerPrefs.SetInt("HardCurrency", 450);
            StartGame();
            Open("Flags");
            string panel = Run("show " + Panels + "FlagsPanel");
            Assert.Contains("Page \"页数 1/2\"", panel);
            Assert.Contains("Text \"已装备\"", panel);
            Assert.Contains("Text \"旗帜\"", Run("show Canvas/Garage/Customization/Tabs"));

            // Page 2 is the last page, so Next stays shown but disabled.
            Tap(Panels + "FlagsPanel/Next");
            Assert.Contains("Page \"页数 2/2\"", Run("show " + Panels + "FlagsPanel"));
            Assert.Contains("Next (off)", Run("show " + Panels + "FlagsPanel"));
            // Tapping a row's icon previews that flag on the vehicle before any purchase.
            TapRow("FlagsPanel", 0, "Icon");
            Assert.Equal("USSR", FlagShown);
            Assert.Contains("Text \"200\"", Run("show " + Panels + "FlagsPanel/Buy"));

            // Buying also equips. The saved FlagId switches to the bought flag at once.
            Tap(Panels + "FlagsPanel/Buy");
            Assert.Equal(250, Account.Instance.HardCurrency);
            Assert.Equal(new List<string> { "USSR" }, Unlocked("UnlockedFlags"));
            Assert.Equal("USSR", Saved.FlagId);
            TapRow("FlagsPanel", 1, "Preview");
            Tap(Panels + "FlagsPanel/Buy");
            Assert.Equal("France", Saved.FlagId);

            // Equipping an owned flag costs nothing and moves the Equipped marker to its row.
            TapRow("FlagsPanel", 0, "Equip");
            Assert.Equal("USSR", Saved.FlagId);
            Assert.True(Host.Find(Panels + "FlagsPanel/Items").transform.GetChild(0).Find("Equipped").gameObject.activeSelf);
            TapRow("FlagsPanel", 2, "Preview");
            Tap(Panels + "FlagsPanel/Buy");
            Assert.Contains("没有足够的黄金.", Run("show MenuManager/MessageBox"));
            Assert.Equal(50, Account.Instance.HardCurrency);
            Assert.Equal(2, Unlocked("UnlockedFlags").Count);
        }

        /// <summary>
        /// From 100 gold the Jungle skin is unaffordable, and Winter leaves 20, so Winter costs 80.
        /// Desert is then unlocked and equipped through Video with no gold taken. The Video button
        /// is absent on opening and for Jungle, and present once Desert is previewed.
        /// </summary>
        [Fact]
        public void SkinsAreBoughtOrFreeForAWatchedVideo()
        {
            PlayerPrefs.SetInt("HardCurrency", 100);
            StartGame();
            Open("Skins");
            Assert.Contains("Page \"页数 1/1\"", Run("show " + Panels + "SkinsPanel"));
            Assert.Null(Host.Find(Panels + "SkinsPanel/Video"));

            TapRow("SkinsPanel", 3, "Preview");
            Assert.Equal("US_M4_Sherman_Jungle", SkinShown);
            Assert.Null(Host.Find(Panels + "SkinsPanel/Video"));
            Tap(Panels + "SkinsPanel/Buy");
            Assert.Contains("没有足够的黄金.", Run("show MenuManager/MessageBox"));
            Tap("MenuManager/MessageBox/OK");

            TapRow("SkinsPanel", 2, "Preview");
            Tap(Panels + "SkinsPanel/Buy");
            Assert.Equal(20, Account.Instance.HardCurrency);
            Assert.Equal("Winter", Saved.SkinId);
            Assert.Equal("US_M4_Sherman_Winter", SkinShown);

            TapRow("SkinsPanel", 1, "Preview");
            Tap(Panels + "SkinsPanel/Video");
            Assert.Equal(20, Account.Instance.HardCurrency);
            Assert.Equal(new List<string> { "Winter", "Desert" }, Unlocked("UnlockedSkins"));
            Assert.Equal("Desert", Saved.SkinId);
            Assert.Equal("US_M4_Sherman_Desert", SkinShown);
        }

        /// <summary>
        /// The Selected marker follows the previewed row, and buying hides that row's Price. After
        /// Restart, the saved skin is already on the vehicle with no tab opened.
        /// </summary>
        [Fact]
        public void ABoughtSkinIsWornAfterARestartBeforeAnyTabIsOpened()
        {
            PlayerPrefs.SetInt("HardCurrency", 100);
            StartGame();
            Open("Skins");
            Transform rows = Host.Find(Panels + "SkinsPanel/Items").transform;
            TapRow("SkinsPanel", 1, "Preview");
            Assert.True(rows.GetChild(1).Find("Selected").gameObject.activeSelf);
            Assert.False(rows.GetChild(0).Find("Selected").gameObject.activeSelf);
            Tap(Panels + "SkinsPanel/Buy");
            Assert.False(rows.GetChild(1).Find("Price").gameObject.activeSelf);

            Restart();

            Assert.Equal("US_M4_Sherman_Desert", SkinShown);
        }

        /// <summary>
        /// Paging away from a preview removes Buy, so an item no longer on the page can't be
        /// bought. The balance stays at 1000.
        /// </summary>
        [Fact]
        public void PagingAfterAPreviewHidesBuySoNothingIsBought()
        {
            PlayerPrefs.SetInt("HardCurrency", 1000);
            StartGame();
            Open("Flags");
            TapRow("FlagsPanel", 1, "Preview");
            Assert.NotNull(Host.Find(Panels + "FlagsPanel/Buy"));

            Tap(Panels + "FlagsPanel/Next");
            Assert.Null(Host.Find(Panels + "FlagsPanel/Buy"));
            Assert.Equal(1000, Account.Instance.HardCurrency);
        }

        /// <summary>
        /// 400 - 350 = 50, so SpecialGun2 costs 350. Buying equips it, adds it to UnlockedWeapons
        /// and puts its icon in the garage's Weapon slot.
        /// </summary>
        [Fact]
        public void SpecialWeaponsShowTheirStatsAndTheEquippedOneIsSavedWithTheVehicle()
        {
            PlayerPrefs.SetInt("HardCurrency", 400);
            StartGame();
            Open("Weapons");
            Run("wait 1");
            string panel = Run("show " + Panels + "WeaponsPanel");
            Assert.Contains("Page \"页数 1/2\"", panel);
            Assert.Contains("Name \"机枪 A-285\"", panel);
            Assert.Contains("Value \"10 秒\"", panel);
            Assert.Contains("Value \"30 秒\"", panel);
            Assert.Contains("Bar fill=0.9", panel);

            // Previewing row 2 changes the vehicle's special gun type before the weapon is bought.
            TapRow("WeaponsPanel", 2, "Preview");
            Assert.Contains("Name \"榴弹发射器 A-310\"", Run("show " + Panels + "WeaponsPanel"));
            Assert.Equal(TurretType.GrenadeLauncher, Vehicle.SpecialGunType);
            Tap(Panels + "WeaponsPanel/Buy");
            Assert.Equal(50, Account.Instance.HardCurrency);
            Assert.Equal("SpecialGun2", Saved.SpecialGunId);
            Assert.Equal(new List<string> { "SpecialGun2" }, Unlocked("UnlockedWeapons"));
            Assert.NotNull(Host.Find("Canvas/Garage/Weapon/Icon"));
            Assert.Contains("Text \"已装备\"", Run("show " + Panels + "WeaponsPanel/Items"));
        }

        /// <summary>
        /// The Selected marker belongs to the bought item, not to the row object. Row 0 is reused
        /// for page 1's item after Previous, so its marker goes off there.
        /// </summary>
        [Fact]
        public void AWeaponBoughtOnTheSecondPageIsSelectedThereOnly()
        {
            PlayerPrefs.SetInt("HardCurrency", 2000);
            StartGame();
            Open("Weapons");
            Tap(Panels + "WeaponsPanel/Next");
            TapRow("WeaponsPanel", 0, "Preview");
            Tap(Panels + "WeaponsPanel/Buy");

            Assert.Equal("SpecialGun4", Saved.SpecialGunId);
            Transform rows = Host.Find(Panels + "WeaponsPanel/Items").transform;
            Assert.True(rows.GetChild(0).Find("Selected").gameObject.activeSelf);
            Tap(Panels + "WeaponsPanel/Previous");
            Assert.False(rows.GetChild(0).Find("Selected").gameObject.activeSelf);
        }

        /// <summary>
        /// Each tab change undoes the previous tab's preview. Opening Flags removes the previewed
        /// gun, and opening Skins restores the Default flag. Close restores the default skin and
        /// removes the panel, and no exception is logged.
        /// </summary>
        [Fact]
        public void ClosingATabPutsTheSavedFlagSkinAndWeaponBack()
        {
            StartGame();
            Open("Weapons");
            TapRow("WeaponsPanel", 0, "Icon");
            Assert.Single(Vehicle.SpecialGuns);
            Open("Flags");
            Assert.Empty(Vehicle.SpecialGuns);
            TapRow("FlagsPanel", 1, "Icon");
            Assert.Equal("Germany", FlagShown);
            Open("Skins");
            Assert.Equal("Default", FlagShown);
            TapRow("SkinsPanel", 1, "Icon");
            Assert.Equal("US_M4_Sherman_Desert", SkinShown);

            Tap("Canvas/Garage/Customization/Close");
            // Only the prefix is checked, so a suffix after the material's name still passes.
            Assert.StartsWith("US_M4_Sherman_Default", SkinShown);
            Assert.Null(Host.Find(Panels + "SkinsPanel"));
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Germany and Desert are bought, then the Default skin is re-equipped. After a restart
        /// both unlock lists remain, Desert can be equipped again without a purchase, and the
        /// bought flag is still equipped and shown.
        /// </summary>
        [Fact]
        public void UnlockListsSurviveAReload()
        {
            PlayerPrefs.SetInt("HardCurrency", 1000);
            StartGame();
            Open("Flags");
            TapRow("FlagsPanel", 1, "Preview");
            Tap(Panels + "FlagsPanel/Buy");
            Open("Skins");
            TapRow("SkinsPanel", 1, "Preview");
            Tap(Panels + "SkinsPanel/Buy");
            TapRow("SkinsPanel", 0, "Equip");

            Restart();

            Assert.Equal(new List<string> { "Germany" }, Unlocked("UnlockedFlags"));
            Assert.Equal(new List<string> { "Desert" }, Unlocked("UnlockedSkins"));
            Open("Skins");
            Assert.Equal("Default", Saved.SkinId);
            TapRow("SkinsPanel", 1, "Equip");
            Assert.Equal("Desert", Saved.SkinId);
            Open("Flags");
            Assert.Equal("Germany", Saved.FlagId);
            Assert.Equal("Germany", FlagShown);
        }
    }
}
