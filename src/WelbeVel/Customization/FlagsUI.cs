/*
 * Flag page of the customization shop. Items come from the Database singleton's flag list, and
 * every flag sells for FlagPrice in hard currency. Equipping writes the flag id to the ship's
 * stats and saves it, previewing only applies it to the ship, and disabling the panel puts the
 * saved flag back.
 */
using UnityEngine;

namespace WelbeVel.Customization
{
    public class FlagsUI : CustomizationUI
    {
        public int FlagPrice = 20;

        protected override string unLockSaveId { get { return "UnlockedFlags"; } }
        protected override string analyticsId { get { return "FlagsShop"; } }

        protected override void Awake()
        {
            base.Awake();
            Singleton<Database>.Instance.InitFlag(Singleton<Database>.Instance.Flags);
        }

        void Start()
        {
            // Unity runs Awake and OnEnable before Start, so a draw made in OnEnable shows the
            // Inspector price. This call redraws with the multiplied price, turning the default 20
            // into 200.
            FlagPrice = FlagPrice * 10;
            UpdateItems(_currentPageIndex, false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_garagePlayer != null)
            {
                // Restores the saved flag after the base restores the skin, undoing a flag that
                // was only previewed.
                _garagePlayer.SetFlag(_garagePlayer.ShipStats.FlagId);
            }
        }

        protected override void UpdateItems(int index, bool resetSelection = false)
        {
            // The base call only refreshes the page caption and page buttons. It gets false
            // because it ignores that argument.
            base.UpdateItems(index, false);

            var flags = Singleton<Database>.Instance.Flags;
            int total = flags.Count;

            for (int i = 0; i < ListItems.Length; i++)
            {
                // Rows are drawn for the page passed in, which every caller here sets to the
                // current page.
                int currentIndex = GetIndex(i, index);

                var skinItem = ListItems[i];

                if (currentIndex < total)
                {
                    skinItem.gameObject.SetActive(true);

                    var flag = flags[currentIndex];

                    bool unlocked = ItemUnlocked(flag.ID);
                    // Compares row numbers, as _currentItemIndex holds a row and not a global index.
                    bool isSelected = _currentItemIndex == i;
                    bool isEquipped = flag.ID == SkinId(_garagePlayer.ShipStats.FlagId);

                    skinItem.SetIcon(flag.Icon);
                    skinItem.SetPrice(FlagPrice);
                    // On a reset the highlight follows the equipped flag. Otherwise it stays on
                    // the stored row.
                    skinItem.Selected.Invoke(resetSelection ? isEquipped : isSelected);
                    skinItem.Equipped.Invoke(isEquipped);
                    // The event receives true for a locked flag.
                    skinItem.Unlocked.Invoke(!unlocked);

                    // If the equipped flag is not on this page, a reset highlights no row and
                    // _currentItemIndex keeps its earlier row.
                    if (isEquipped)
                    {
                        skinItem.SetState(SkinItem.ButtonLocked.Selected);

                        if (resetSelection)
                        {
                            _currentItemIndex = i;
                        }
                    }
                    else
                    {
                        if(unlocked)
                        {
                            skinItem.SetState(SkinItem.ButtonLocked.Equip);
                            
                        }
                        else
                        {
                            skinItem.SetState(SkinItem.ButtonLocked.Preview);
                        }
                    }
                }
                else
                {
                    skinItem.gameObject.SetActive(false);
                }
            }
        }

        protected override void OnBuyClick(int index)
        {
            // Logging, unlock and equip run only when the purchase succeeds, so a failed purchase
            // is not logged as purchased.
            if (Singleton<Account>.Instance.PurchaseItem(FlagPrice, CurrencyType.HardCurrency))
            {
                base.OnBuyClick(index);
                // The row number becomes a flag index only after payment. OnEquipClick then saves
                // the flag and redraws.
                int tempIndex = GetIndex(index);

                var flag = Singleton<Database>.Instance.Flags[tempIndex];
                UnlockItem(flag.ID);

                OnEquipClick(index);
            }
        }

        protected override void OnEquipClick(int index)
        {
            base.OnEquipClick(index);

            int tempIndex = GetIndex(index);

            var flag = Singleton<Database>.Instance.Flags[tempIndex];
            _garagePlayer.ShipStats.FlagId = flag.ID;
            _garagePlayer.Save();
            _garagePlayer.SetFlag(flag.ID);
            // Redrawing with false keeps the highlight on the clicked row, which now shows the
            // Selected state.
            UpdateItems(_currentPageIndex, false);
        }

        protected override void OnPreviewClick(int index)
        {
            base.OnPreviewClick(index);

            int tempIndex = GetIndex(index);

            var flag = Singleton<Database>.Instance.Flags[tempIndex];
            // The flag is not saved, so OnDisable reverts it. The buy button appears only for a
            // locked flag and shows the same price for every flag.
            _garagePlayer.SetFlag(flag.ID);

            if (BuyButton != null)
            {
                BuyButton.gameObject.SetActive(!ItemUnlocked(flag.ID));
                BuyButton.Text.text = FlagPrice.ToString();
            }
        }

        protected override int CalcMaxPages()
        {
            // The last page index, floor((count-1)/rows). Example: 13 flags and 6 rows give 2,
            // meaning three pages; 12 flags give 1, so no empty third page.
            return Mathf.CeilToInt((Singleton<Database>.Instance.Flags.Count - 1) / ListItems.Length);
        }
    }
}
