/*
 * Tests the menu garage: the showroom of vehicles and its labels, buttons and 3D model, buying
 * with gold or cash, upgrade rows and their prices, and the stats saved for each vehicle ID. Each
 * test writes currencies or the current ship index to PlayerPrefs before StartGame, taps menu
 * paths, and reads the screen back through the show command. Vehicle reads the live GaragePlayer
 * from the registry named Shop, while SavedStats reads what was written to the save. That lets a
 * test check both the state in memory and what a restart would load.
 */
using System.Linq;
using UnityEngine;
using WelbeVel.Garage;
using WelbeVel.Serialize;
using Xunit;

namespace Game.Tests
{
    public class GarageTests : GameTest
    {
        private static string Garage()
        {
            return Run("show Canvas/Garage");
        }

        private static GaragePlayer Vehicle(string id)
        {
            // Shop is the registry key the garage's ItemSelect uses; the base class empties the
            // registry on every start, so this finds the current start's vehicles. An unknown ID
            // returns null.
            return ItemSelect<GaragePlayer>.GetInstance("Shop").Items.Find(x => x.ShipID == id);
        }

        private static int Level(ShipStats stats, UpgradeSlotType slot)
        {
            // Takes the level of the first upgrade entry with this slot type.
            return stats.Upgrades.Find(x => x.SlotType == slot).Level;
        }

        [Fact]
        public void TheShowroomOpensOnTheLastVehicleAndNextAndPreviousChangeItsLabels()
        {
            // Index 1 is a locked vehicle priced 120 gold or 5000 cash, and only its showroom
            // model is active; Next swaps it for the model of index 2.
            PlayerPrefs.SetInt("CurrentShipIndex", 1);
            StartGame();

            string garage = Garage();
            Assert.Contains("Name \"特兰普勒 LQ-84i\"", garage);
            Assert.Contains("Gold \"120\"", garage);
            Assert.Contains("Cash \"$5,000\"", garage);
            Assert.Contains("Locked", garage);
            Assert.NotNull(Host.Find("Showroom/Vehicles/UK_Crocodile"));

            Tap("Canvas/Garage/Next");
            garage = Garage();
            Assert.Contains("Name \"安姆 010\"", garage);
            Assert.Null(Host.Find("Showroom/Vehicles/UK_Crocodile"));
            Assert.NotNull(Host.Find("Showroom/Vehicles/German_PanzerIV"));

            Tap("Canvas/Garage/Previous");
            // Two steps back from index 2 reach the owned starting vehicle, which has no Locked
            // label; one more Previous moves on to another vehicle.
            Tap("Canvas/Garage/Previous");
            Assert.Contains("Name \"机甲 E-102\"", Garage());
            Assert.DoesNotContain("Locked", Garage());
            Tap("Canvas/Garage/Previous");
            Assert.Contains("Name \"阿尔汉格尔\"", Garage());
            // Host collects exceptions thrown during the taps, so paging through the showroom must
            // raise none.
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ALockedVehicleHidesTheUpgradesCustomisationAndMissionButtonsAndAnOwnedOneShowsThem()
        {
            string[] owned = { "Canvas/Garage/Upgrades", "Canvas/Garage/Customization", "Canvas/Hub/Missions_BTN", "Canvas/Hub/SpecialMissions_BTN", "Canvas/Hub/Modes/Endless" };
            StartGame();
            Assert.All(owned, path => Assert.NotNull(Host.Find(path)));

            // Index 1 is locked, so the upgrade, customisation and hub mission buttons hide, but
            // it is for sale and shows no daily rewards label.
            Tap("Canvas/Garage/Next");
            Assert.All(owned, path => Assert.Null(Host.Find(path)));
            Assert.Null(Host.Find("Canvas/Garage/DailyRewardsOnly"));
            // Index 2 comes only from daily rewards, so Buy and Price are both hidden and a label
            // says so.
            Tap("Canvas/Garage/Next");
            Assert.Contains("DailyRewardsOnly \"从每日奖励获得\"", Garage());
            Assert.Null(Host.Find("Canvas/Garage/Buy"));
            Assert.Null(Host.Find("Canvas/Garage/Price"));

            Tap("Canvas/Garage/Previous");
            Tap("Canvas/Garage/Previous");
            Assert.All(owned, path => Assert.NotNull(Host.Find(path)));
        }

        [Fact]
        public void AnIAPOnlyVehicleShowsItsStoreButtonAndNoPriceAndAnUnpaidTapChangesNothing()
        {
            PlayerPrefs.SetInt("HardCurrency", 1000);
            PlayerPrefs.SetInt("SoftCurrency", 100000);
            StartGame();
            Assert.Null(Host.Find("Canvas/Garage/Store"));

            // One Previous from the start reaches German_Maus, sold only through the store; the
            // store panel with its price and bonus label replaces Buy and Price.
            Tap("Canvas/Garage/Previous");
            Assert.NotNull(Host.Find("Canvas/Garage/Store/Shop"));
            string garage = Garage();
            Assert.Contains("Special\n      Price \"价格：88元\"", garage.Replace("\r", ""));
            Assert.Contains("+50% 奖励", garage);
            Assert.Null(Host.Find("Canvas/Garage/Buy"));
            Assert.Null(Host.Find("Canvas/Garage/Price"));

            // The store was reset in the base constructor and not told to pay, so after half a
            // second the purchase has failed: currencies unchanged, still locked, Special still
            // shown.
            Run("tap Canvas/Garage/Store/Special", "wait 0.5");
            Assert.Equal(1000, Account.Instance.HardCurrency);
            Assert.Equal(100000, Account.Instance.SoftCurrency);
            Assert.False(Vehicle("German_Maus").ShipStats.Unlocked);
            Assert.NotNull(Host.Find("Canvas/Garage/Store/Special"));
        }

        [Fact]
        public void ThePricesStayTheSameWhenTheMenuIsLoadedAgain()
        {
            PlayerPrefs.SetInt("CurrentShipIndex", 1);
            StartGame();

            // Loading the menu again rebuilds the garage, and the prices must match the first
            // load.
            EventManager.LoadMenu();
            Host.Run(1f);

            string garage = Garage();
            Assert.Contains("Gold \"120\"", garage);
            Assert.Contains("Cash \"$5,000\"", garage);
        }

        [Fact]
        public void BuyingTakesThePriceAndUnlocksAndTooLittleMoneyChangesNothing()
        {
            PlayerPrefs.SetInt("CurrentShipIndex", 1);
            PlayerPrefs.SetInt("HardCurrency", 150);
            PlayerPrefs.SetInt("SoftCurrency", 1000);
            StartGame();

            // 1000 cash is short of 5000, so a message box appears and nothing changes; it must be
            // closed with OK before the next tap.
            Tap("Canvas/Garage/Buy/Cash");
            Assert.Contains("没有足够的钱.", Run("show MenuManager/MessageBox"));
            Assert.Equal(1000, Account.Instance.SoftCurrency);
            Assert.False(Vehicle("UK_Crocodile").ShipStats.Unlocked);
            Tap("MenuManager/MessageBox/OK");

            // Gold pays 120 of 150, leaving 30; the vehicle unlocks, both buy buttons go, and the
            // unlock reaches its saved stats.
            Tap("Canvas/Garage/Buy/Gold");
            Assert.Equal(30, Account.Instance.HardCurrency);
            Assert.Equal(1000, Account.Instance.SoftCurrency);
            string garage = Garage();
            Assert.DoesNotContain("Locked", garage);
            Assert.Null(Host.Find("Canvas/Garage/Buy/Gold"));
            Assert.Null(Host.Find("Canvas/Garage/Buy/Cash"));
            Assert.True(SavedStats("UK_Crocodile").Unlocked);
        }

        [Fact]
        public void TheChosenVehicleIsTheCurrentShipAfterARestart()
        {
            StartGame();
            Tap("Canvas/Garage/Next");
            Tap("Canvas/Garage/Next");

            // Two Nexts made index 2 current, and the restart must read it back and show that
            // vehicle and its model.
            Restart();

            Assert.Equal(2, Account.Instance.CurrentShipIndex);
            Assert.Contains("Name \"安姆 010\"", Garage());
            Assert.NotNull(Host.Find("Showroom/Vehicles/German_PanzerIV"));
        }

        [Fact]
        public void SelectingARowPreviewsTheNextLevelAndUpgradingSavesIt()
        {
            PlayerPrefs.SetInt("SoftCurrency", 5000);
            StartGame();
            Renderer track = Vehicle("US_M4_Sherman").ShipInfo.Tracks[0];
            // The track's shared material is kept to check that previewing upgrades leaves it in
            // place.
            Material trackMaterial = track.sharedMaterial;

            Tap("Canvas/Garage/Upgrades/Armor");
            string upgrades = Run("show Canvas/Garage/Upgrades");
            Assert.Contains("Level \"等级 1\"", upgrades);
            Assert.Contains("Value \"720\"", upgrades);
            Assert.Contains("Text \"1200\"", Run("show Canvas/Garage/Upgrades/Armor/Upgrade"));

            // Armor costs 1200, so 5000 - 1200 = 3800; the saved level becomes 1 while the screen
            // shows level 2, and the next price is 2400.
            Tap("Canvas/Garage/Upgrades/Armor/Upgrade");
            Assert.Equal(3800, Account.Instance.SoftCurrency);
            Assert.Equal(1, Level(SavedStats("US_M4_Sherman"), UpgradeSlotType.Armor));
            Assert.Contains("Level \"等级 2\"", Run("show Canvas/Garage/Upgrades/Stats"));
            Assert.Contains("Text \"2400\"", Run("show Canvas/Garage/Upgrades/Armor/Upgrade"));
            Assert.NotNull(Host.Find("Canvas/Garage/Upgrades/Armor/Bars/Bar2"));

            // Selecting another row clears the armor's preview bars.
            Tap("Canvas/Garage/Upgrades/Gun");
            Assert.Contains("Value \"48\"", Run("show Canvas/Garage/Upgrades/Stats"));
            Assert.Null(Host.Find("Canvas/Garage/Upgrades/Armor/Bars/Bar2"));
            Assert.Same(trackMaterial, track.sharedMaterial);
        }

        [Fact]
        public void UpgradePricesFollowTheLevelInTheirCurrencyAndStopAtTheTop()
        {
            ShipStats stats = CharacterShip.CreateDefaultShipsStats();
            // The save starts the primary gun, the Gun row, at level 2. Level 3 costs 4000 cash
            // (4000 → 0), level 4 costs 20 gold (30 → 10), and level 5 costs 40, more than the 10
            // left.
            stats.Upgrades.Find(x => x.SlotType == UpgradeSlotType.PrimairyGun).Level = 2;
            stats.Unlocked = true;
            SecurePlayerPrefs.SetString("US_M4_Sherman_Stats", SerializeToString.XmlSerializeToString(stats));
            PlayerPrefs.SetInt("HardCurrency", 30);
            PlayerPrefs.SetInt("SoftCurrency", 4000);
            StartGame();
            const string button = "show Canvas/Garage/Upgrades/Gun/Upgrade";

            Tap("Canvas/Garage/Upgrades/Gun");
            Assert.Equal("Upgrade\n  Text \"4000\"\n  Cash\n", Run(button).Replace("\r", ""));
            Tap("Canvas/Garage/Upgrades/Gun/Upgrade");
            Assert.Equal(0, Account.Instance.SoftCurrency);
            Assert.Equal("Upgrade\n  Text \"20\"\n  Gold\n", Run(button).Replace("\r", ""));
            Tap("Canvas/Garage/Upgrades/Gun/Upgrade");
            Assert.Equal(10, Account.Instance.HardCurrency);

            Tap("Canvas/Garage/Upgrades/Gun/Upgrade");
            Assert.Contains("没有足够的黄金.", Run("show MenuManager/MessageBox"));
            Assert.Equal(4, Level(SavedStats("US_M4_Sherman"), UpgradeSlotType.PrimairyGun));
            Tap("MenuManager/MessageBox/OK");

            Account.Instance.HardCurrency = 100;
            Tap("Canvas/Garage/Upgrades/Gun/Upgrade");
            Assert.Equal(60, Account.Instance.HardCurrency);
            // At the top level the button is off and shows the max label; the next tap spends
            // nothing and the saved level stays 5.
            Assert.Equal("Upgrade (off)\n  Text \"已满级\"\n", Run(button).Replace("\r", ""));
            Tap("Canvas/Garage/Upgrades/Gun/Upgrade");
            Assert.Equal(60, Account.Instance.HardCurrency);
            Assert.Equal(5, Level(SavedStats("US_M4_Sherman"), UpgradeSlotType.PrimairyGun));
        }

        [Fact]
        public void ShipStatsStartFromTheDataAndSurviveARestart()
        {
            StartGame();
            GaragePlayer tiger = Vehicle("German_Tiger");
            Assert.False(tiger.ShipStats.Unlocked);
            Assert.True(Vehicle("US_M4_Sherman").ShipStats.Unlocked);
            // Stats that were never saved come from the defaults: one upgrade per slot type in
            // enum order, each at level 0, with the Tiger locked and the Sherman unlocked.
            Assert.Equal(System.Enum.GetNames(typeof(UpgradeSlotType)), tiger.ShipStats.Upgrades.Select(x => x.SlotType.ToString()));
            Assert.All(tiger.ShipStats.Upgrades, x => Assert.Equal(0, x.Level));
            Assert.All(CharacterShip.CreateDefaultShipsStats(true).Upgrades, x => Assert.Equal(5, x.Level));
            // Nothing is written for a vehicle until its Save is called.
            Assert.Equal("", SecurePlayerPrefs.GetString("German_Tiger_Stats"));

            tiger.ShipStats.Upgrades.Find(x => x.SlotType == UpgradeSlotType.Speed).Level = 3;
            tiger.ShipStats.SpecialGunId = "SpecialGun1";
            tiger.Save();
            // The Maus save is text that is not XML, yet after the restart it still has 7
            // upgrades; the Tiger keeps speed 3, its special gun and its locked state.
            SecurePlayerPrefs.SetString("German_Maus_Stats", "not xml");
            Restart();

            tiger = Vehicle("German_Tiger");
            Assert.Equal(3, Level(tiger.ShipStats, UpgradeSlotType.Speed));
            Assert.Equal("SpecialGun1", tiger.ShipStats.SpecialGunId);
            Assert.False(tiger.ShipStats.Unlocked);
            Assert.Equal(7, Vehicle("German_Maus").ShipStats.Upgrades.Count);
        }
    }
}
