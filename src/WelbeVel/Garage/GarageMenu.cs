/*
 * Runs the garage's ship selector on top of ItemSelect. It spawns one hidden model per shop tank,
 * and each time an item is shown it updates the name, the lock and purchase state, the camera
 * settings and the saved ship index. Lock state reaches the scene through the five BoolEvents that
 * LockedEvent raises. Buying through the currency buttons goes through Account.PurchaseItem and
 * then ItemPurchased, which unlocks and saves the ship.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using WelbeVel.UI;
using DG.Tweening;
using WelbeVel.IAP;
using WelbeVel.Utility;
using I2.Loc;

namespace WelbeVel.UI
{
    /// <summary>
    /// Serializable so that a UnityEvent carrying a bool can be wired in the Inspector, as
    /// GarageMenu's events are.
    /// </summary>
    [System.Serializable]
    public class BoolEvent : UnityEngine.Events.UnityEvent<bool> 
    {
    
    }
}

namespace WelbeVel.Garage
{

    public class GarageMenu : ItemSelect<GaragePlayer>
    {
        public GameObject BoatPrefab;
        public Text ItemName;
        public UpgradeItemUI[] UpgradeItemUI;
        public ShopCamera ShopCamera;

        [Header("Buttons")]
        public UIButton HardCurrencyButton;
        public UIButton SoftCurrencyButton;
        
        [Header("Menus")]
        [MenuName]
        public string ShopMenu;

        [Header("Event")]
        public BoolEvent     ItemUnlocked;
        public BoolEvent         Itemlocked;
        public BoolEvent            IAPOnly;
        public BoolEvent      IAPOnlyInvert;
        public BoolEvent       DailyRewards;
        [SerializeField]
        private GameObject AdOffer;

        private static int _menuLoadCount = 0;

        protected override void Start() 
        {
            // Set before base.Start, whose ShowItem then opens on the saved ship index.
            _currentItemIndex = Account.Instance.CurrentShipIndex;
            base.Start();

            if (LoadInScenes.Instance != null && LoadInScenes.Instance.ShowMissionScreen)
            {
                // The flag is cleared as it is used, so the missions menu opens once per request.
                LoadInScenes.Instance.ShowMissionScreen = false;
                MenuManager.Instance.OpenMenu("Missions", true, true);
            }
            _menuLoadCount++;

            if (AdOffer != null)
            {
                AdOffer.SetActive(false);
            }
        }

        protected override void Update() 
        {
            base.Update();
        }

        protected override void Awake() 
        {
            base.Awake();
            // Each currency button buys the current ship with its own currency type.
            if (HardCurrencyButton != null)
            {
                HardCurrencyButton.onClick.AddListener(() =>
                {
                    BuyItemCurrency(CurrencyType.HardCurrency);
                });
            }

            if (SoftCurrencyButton != null)
            {
                SoftCurrencyButton.onClick.AddListener(() =>
                {
                    BuyItemCurrency(CurrencyType.SoftCurrency);
                });
            }
        }

        protected override List<GaragePlayer> SpawnShopItems() 
        {
            List<GaragePlayer> garagePlayers = new List<GaragePlayer>();

            foreach (Database.Tank tank in Database.Instance.Tanks)
            {
                // Only tanks marked as shop items get a model. Each is made kinematic, placed at
                // the parent's origin and kept hidden until ShowItem activates it.
                if (!tank.ShopItem) continue;

                GameObject boatInstance = Instantiate(BoatPrefab, ItemParent);
                boatInstance.name = tank.ID;
                GaragePlayer garagePlayer = boatInstance.GetComponent<GaragePlayer>();
                garagePlayer.Rigidbody.isKinematic = true;
                garagePlayer.SpawnShip(tank.ID);
                boatInstance.transform.localRotation = Quaternion.identity;
                boatInstance.transform.localPosition = Vector3.zero;
                boatInstance.SetActive(false);
                garagePlayers.Add(garagePlayer);
            }

            return garagePlayers;
        }

        protected override void ShowItem(int index) 
        {
            base.ShowItem(index);

            GaragePlayer item = Items[index];

            if (ItemName != null) { ItemName.text = item.Data.UIFriendlyName; }

            // An unlocked ship clears every lock state; a locked one passes its IAPOnly and
            // DailyRewards flags on.
            if (item.ShipStats.Unlocked == true)
            {
                LockedEvent(false, false, false);
            }
            else
            {
                LockedEvent(item.ShipStats.Unlocked == false, item.PlayerShipData.IAPOnly, item.PlayerShipData.DailyRewards);
            }
            SetPurchaseButtons();

            item.ResetAllMaterials();

            // Without an assigned camera, the main camera's ShopCamera is looked up and kept for
            // later calls.
            if (ShopCamera == null)
            {
                ShopCamera = Camera.main.GetComponent<ShopCamera>();
            }

            if (ShopCamera != null)
            {
                this.ShopCamera.SetCameraSettings(item.PlayerShipData.ShopCameraSettings);
            }

            // Stored and saved on the account so the next Start, also after a restart, opens on
            // this item.
            Account.Instance.CurrentShipIndex = index;
            Account.Instance.SaveShipIndex();
        }

        protected void SetPurchaseButtons()
        {
            if (HardCurrencyButton != null)
            {
                // Both price buttons are visible only while the current ship is locked.
                HardCurrencyButton.gameObject.SetActive(CurrentItem.ShipStats.Unlocked == false);
                HardCurrencyButton.Text.text = CurrentItem.PlayerShipData.HardCurrency.ToString();
            }

            if (SoftCurrencyButton != null)
            {
                SoftCurrencyButton.gameObject.SetActive(CurrentItem.ShipStats.Unlocked == false);
                SoftCurrencyButton.Text.text = UtilityFunctions.ConvertToMoney(CurrentItem.PlayerShipData.SoftCurrency).ToString();
            }
            // Relabels the objects named OR beside the buttons, then asks IAPManager for an
            // interstitial ad each time a ship is shown or the shown ship is bought.
            GetAllChildren();
            IAPManager.Instance.ShowInterstitialAd1();
        }

        public void BuyItemCurrency(CurrencyType currencyType)
        {
            GaragePlayer garagePlayer = Items[CurrentItemIndex];

            // The price is the ship's soft or hard currency amount, matching the button that was
            // pressed.
            int currency = currencyType == CurrencyType.SoftCurrency ? garagePlayer.PlayerShipData.SoftCurrency : garagePlayer.PlayerShipData.HardCurrency;
            if (Account.Instance.PurchaseItem(currency, currencyType))
            {
                ItemPurchased(CurrentItemIndex);
            }
            Debug.Log("执行到 GarageMenu::BuyItemCurrency");
        }
        private void GetAllChildren()
        {
            // Looks through the soft currency button's parent and all its descendants for objects
            // named "OR"; a menu without the button has none to relabel.
            if (SoftCurrencyButton == null)
            {
                return;
            }
            Transform[] trans = SoftCurrencyButton.transform.parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].name =="OR")
                {
                    trans[i].GetComponentInChildren<Text>().text="或";
                }
            }
        }

        public void ItemPurchased(int index) 
        {
            // The ship's data is loaded before Unlocked is set, so the save writes the unlock onto
            // what Load read.
            GaragePlayer garagePlayer = Items[index];
            garagePlayer.Load();
            garagePlayer.ShipStats.Unlocked = true;
            garagePlayer.Save();
            garagePlayer.ResetAllMaterials();

            // Lock events and buttons are refreshed only when the bought ship is the one on
            // screen.
            if (index == _currentItemIndex)
            {
                LockedEvent(false, false, false);
                SetPurchaseButtons();
            }
        }

        /// <summary>
        /// value is the locked state and shopOnly the in-app-only flag. Outside daily rewards, a
        /// locked in-app-only ship raises ItemUnlocked false, Itemlocked true, IAPOnly true and
        /// IAPOnlyInvert false. With dailyRewards, IAPOnly is always false and IAPOnlyInvert
        /// follows the unlock state instead. DailyRewards always receives the dailyRewards flag.
        /// </summary>
        protected void LockedEvent(bool value, bool shopOnly, bool dailyRewards)
        {
            if (dailyRewards)
            {
                if(ItemUnlocked != null)
                    ItemUnlocked.Invoke(!value);
                if(Itemlocked != null)
                    Itemlocked.Invoke(value);
                if(IAPOnly != null)
                    IAPOnly.Invoke(false);
                if(IAPOnlyInvert != null)
                    IAPOnlyInvert.Invoke(!value);
            }
            else
            {
                if(ItemUnlocked != null)
                    ItemUnlocked.Invoke(!value);
                if(Itemlocked != null)
                    Itemlocked.Invoke(value);
                if(IAPOnly != null)
                    IAPOnly.Invoke(shopOnly);
                if(IAPOnlyInvert != null)
                    IAPOnlyInvert.Invoke(!shopOnly);
            }

            if (DailyRewards != null)
            {
                DailyRewards.Invoke(dailyRewards);
            }
        }
    
    }
}
