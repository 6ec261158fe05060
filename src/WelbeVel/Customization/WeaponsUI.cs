/*
 * Shows the special gun page of the garage customization screen. It lays out a paged list of guns
 * from Database.SpecialGuns, with each slot marked as equipped, unlocked or preview-only, plus a
 * panel with the chosen gun's texts and animated damage and fire-rate fill bars. Preview changes
 * the garage ship's gun and the panel without saving, equip stores the gun ID on the ship stats
 * and saves, and buy charges the Account, then unlocks and equips. On disable the ship's displayed
 * gun is reset to its saved one, undoing any preview.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Customization;

namespace WelbeVel.Customization
{
    public class WeaponsUI : CustomizationUI
    {
        [Header("Weapon info")]
        public Text NameText;
        public Text DescriptionText;
        public Text DurationText;
        public Text CoolDown;
        public Image Damage;
        public Image FireRate;

        /// <summary>
        /// Holds the damage and fire-rate fill tweens at indexes 0 and 1 so KillTweans can stop
        /// them before a preview starts new ones.
        /// </summary>
        protected Tween[] _tweens = new Tween[2];


        protected override string unLockSaveId { get { return "UnlockedWeapons"; } }
        protected override string analyticsId { get { return "WeaponsShop"; } }

        void Start()
        {
            // Sets each stat caption by finding transforms named FireRate, Damage, Duration or
            // Cooldown and writing a fixed label into the first Text under each; by default
            // GetComponentsInChildren includes this object but only active children.
            var transforms = GetComponentsInChildren<Transform>();
            for(int j = 0; j < transforms.Length; j++)
            {
                if(transforms[j].name == "FireRate")
                    transforms[j].GetComponentInChildren<Text>().text = "射速";
                else if(transforms[j].name=="Damage")
                    transforms[j].GetComponentInChildren<Text>().text = "伤害";
                else if (transforms[j].name == "Duration")
                    transforms[j].GetComponentInChildren<Text>().text = "持续时间";
                else if (transforms[j].name == "Cooldown")
                    transforms[j].GetComponentInChildren<Text>().text = "冷却时间";
            }
        
        }
        protected override void UpdateItems(int index, bool resetSelection = false)
        {
            // The base is always called with resetSelection false, and this method applies the
            // flag itself.
            base.UpdateItems(index, false);

            int count = Database.Instance.SpecialGuns.Count;
            int selectedID = 0;

            for (int i = 0; i < ListItems.Length; i++)
            {
                // GetIndex maps slot i on the given page to a gun index, and slots past the end of
                // the gun list are hidden.
                int itemIndex = GetIndex(i, index);
                var item = ListItems[i];

                if (itemIndex < count)
                {
                    item.gameObject.SetActive(true);

                    var gun = Database.Instance.SpecialGuns[itemIndex];
                    bool unlocked = ItemUnlocked(gun.ID);
                    bool selected = _currentItemIndex == i;
                    bool equipped = gun.ID == SkinId(_garagePlayer.ShipStats.SpecialGunId);

                    item.SetCurrencyIcon(GetCurrencyIcon(gun.CurrencyType));
                    item.SetIcon(gun.Sprite.Value);
                    item.SetPrice(gun.Price);
                    item.Equipped.Invoke(equipped);
                    // When resetSelection is true the highlight follows the equipped gun instead
                    // of the slot chosen earlier.
                    item.Selected.Invoke(resetSelection ? equipped : selected);
                    item.Unlocked.Invoke(!unlocked);

                    if (equipped)
                    {
                        item.SetState(SkinItem.ButtonLocked.Selected);
                        // selectedID keeps the equipped gun's index; if no gun on this page is
                        // equipped it stays 0, so the panel shows the first gun.
                        selectedID = itemIndex;

                        if (resetSelection)
                            _currentItemIndex = i;
                    }
                    else if (unlocked)
                    {
                        item.SetState(SkinItem.ButtonLocked.Equip);
                    }
                    else
                    {
                        item.SetState(SkinItem.ButtonLocked.Preview);
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            var selectedWeapon = Database.Instance.SpecialGuns[selectedID];
            SetWeaponStats(selectedWeapon);

        }
        protected override void OnDisable()
        {
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                // Restores the saved SpecialGunId on the current ship, discarding a gun shown only
                // by preview; the base OnDisable is not called.
                _garageMenu.CurrentItem.SetSpecialGun(_garageMenu.CurrentItem.ShipStats.SpecialGunId);
            }
        }

        protected override void OnEquipClick(int index)
        {
            base.OnEquipClick(index);

            int itemIndex = GetIndex(index);
            var gun = Database.Instance.SpecialGuns[itemIndex];

            // The ID is saved on the ship stats before SetSpecialGun applies it to the garage
            // model, and the list is then redrawn on the current page so the equipped marks move.
            _garagePlayer.ShipStats.SpecialGunId = gun.ID;
            _garagePlayer.Save();
            _garagePlayer.SetSpecialGun(gun.ID);

            SetWeaponStats(gun);

            UpdateItems(_currentPageIndex, false);
        }

        protected override void OnPreviewClick(int index)
        {
            base.OnPreviewClick(index);

            // Stops the running fill tweens first so they do not compete with the new ones started
            // in SetWeaponStats.
            KillTweans();

            int itemIndex = GetIndex(index);
            var gun = Database.Instance.SpecialGuns[itemIndex];
            SetWeaponStats(gun);

            if (_garagePlayer != null)
            {
                _garagePlayer.SetSpecialGun(gun.ID);
            }

            if (BuyButton != null)
            {
                // The buy button appears only for locked guns and is priced in the gun's currency.
                BuyButton.gameObject.SetActive(!ItemUnlocked(gun.ID));
                BuyButton.Text.text = gun.Price.ToString();

                if (CurrentCurrency != null)
                {
                    CurrentCurrency.sprite = GetCurrencyIcon(gun.CurrencyType);
                }
            }
        }

        protected virtual void SetWeaponStats(SpecialGun gun)
        {
            if (NameText != null)
            {
                NameText.text = gun.Name;
            }

            if (DescriptionText != null)
            {
                DescriptionText.text = gun.Description;
            }

            if (DurationText != null)
            {
                DurationText.text = gun.Duration.ToString() + " 秒";
            }

            if (CoolDown != null)
            {
                CoolDown.text = gun.CoolDown.ToString() + " 秒";
            }

            if (Damage != null)
            {
                // SetUpdate(true) makes the fill ignore Time.timeScale, so it still animates while
                // the game is paused; each fill takes 1 second with InOutQuart easing.
                _tweens[0] = Damage.DOFillAmount(gun.DamageUI, 1f).SetUpdate(true).SetEase(Ease.InOutQuart);
            }

            if (FireRate != null)
            {
                _tweens[1] = FireRate.DOFillAmount(gun.FireRateUI, 1f).SetUpdate(true).SetEase(Ease.InOutQuart);
            }
        }

        protected override void OnBuyClick(int index)
        {
            int itemIndex = GetIndex(index);
            var gun = Database.Instance.SpecialGuns[itemIndex];

            // PurchaseItem decides whether the price is paid, and only on success do the base
            // handler, the unlock and the equip run.
            if (Account.Instance.PurchaseItem(gun.Price, gun.CurrencyType))
            {
                base.OnBuyClick(index);
                UnlockItem(gun.ID);
                OnEquipClick(index);
            }
        }

        /// <summary>
        /// The last page index; rounds up so a partial last page still counts. For example, 7 guns
        /// with 3 slots gives 2, meaning 3 pages.
        /// </summary>
        protected override int CalcMaxPages()
        {
            return Mathf.CeilToInt((float)Database.Instance.SpecialGuns.Count / ListItems.Length) - 1;
        }

        protected void KillTweans()
        {
            foreach (var tween in _tweens)
            {
                // The null-conditional skips slots that SetWeaponStats has not yet filled.
                tween?.Kill();
            }
        }
    }
}
