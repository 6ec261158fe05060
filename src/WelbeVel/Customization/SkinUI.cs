/*
 * Skin page of the customization shop. Items come from the current ship's Skins array, each with
 * its own cost and sprite. Equipping saves the skin id in the ship's stats, and previewing applies
 * it without saving. A locked skin can be bought with hard currency or, in one row, unlocked by a
 * rewarded video. Objects named FreeSkin under any object named Group are hidden in Start and
 * again every frame.
 */
using UnityEngine;
using UnityEngine.Events;
namespace WelbeVel.Customization
{
    public class SkinUI : CustomizationUI
    {
        protected override string unLockSaveId { get { return "UnlockedSkins"; } }
        protected override string analyticsId { get { return "SkinShop"; } }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                // Reapplies the saved skin, as the base call has also done, then removes the ad
                // listener that OnEnable added.
                _garageMenu.CurrentItem.SetSkin(_garageMenu.CurrentItem.ShipStats.SkinId);
            }

            if (VideoAdButton != null)
            {
              VideoAdButton.onClick.RemoveListener(OnClickVideoAd);
            }
        }

        void Update() {
            // Runs the full descendant search every frame, so a FreeSkin object that becomes
            // active is hidden again on the next Update.
            GetChildObj();
        }
        void Start()
        {
            VideoAdButton.gameObject.SetActive(false);
            GetChildObj();
        }

        protected override void UpdateItems(int index, bool resetSelection = false)
        {
            base.UpdateItems(index, false);

            // Without ship data the total is zero and every row is hidden.
            int total = (_playerShipData != null) ? _playerShipData.Skins.Length : 0;

            for (int i = 0; i < ListItems.Length; i++)
            {
                int currentIndex = GetIndex(i, index);

                var skinItem = ListItems[i];

                if (currentIndex < total)
                {
                    skinItem.gameObject.SetActive(true);

                    var skin = _playerShipData.Skins[currentIndex];

                    bool unlocked = ItemUnlocked(skin.Id);
                    bool isSelected = _currentItemIndex == i;
                    // An empty saved skin id counts as the default skin.
                    bool isEquipped = skin.Id == SkinId(_garagePlayer.ShipStats.SkinId);

                    skinItem.SetIcon(skin.Sprite.Value);
                    skinItem.SetPrice(skin.Cost);
                    // On a reset the equipped row is highlighted and becomes the stored row.
                    // Otherwise the stored row stays highlighted.
                    skinItem.Selected.Invoke(resetSelection ? isEquipped : isSelected);
                    skinItem.Equipped.Invoke(isEquipped);
                    skinItem.Unlocked.Invoke(!unlocked);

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
                        if (unlocked)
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
        private void GetChildObj()
        {
            // Only active objects are visited, so a FreeSkin that is already hidden is not found
            // again. Matches are searched under every Group found.
            Transform[] allchildren = this.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allchildren.Length; i++)
            {
                if (allchildren[i].name == "Group")
                {
                    Transform[] children = allchildren[i].transform.GetComponentsInChildren<Transform>();

                    for (int j = 0; j < children.Length; j++)
                    {
                        if (children[j].name == "FreeSkin")
                        {
                            children[j].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        protected override void OnEquipClick(int index)
        {
            base.OnEquipClick(index);

            // Equipping persists the choice through the player's Save, applies it to the ship,
            // then redraws the current page.
            int tempIndex = GetIndex(index);

            var skin = _playerShipData.Skins[tempIndex];
            _garagePlayer.ShipStats.SkinId = skin.Id;
            _garagePlayer.Save();
            _garagePlayer.SetSkin(skin.Id);

            UpdateItems(_currentPageIndex, false);
        }

        protected override void OnPreviewClick(int index)
        {
            base.OnPreviewClick(index);

            int tempIndex = GetIndex(index);

            var skin = _playerShipData.Skins[tempIndex];
            _garagePlayer.SetSkin(skin.Id);

            if (BuyButton != null)
            {
                BuyButton.gameObject.SetActive(!ItemUnlocked(skin.Id));
                BuyButton.Text.text = skin.Cost.ToString();
            }

            if ( VideoAdButton!= null )
            {
                // The video unlock is offered only while the skin is locked and the clicked row is
                // the second on its page (row 1), whichever page is shown.
                VideoAdButton.gameObject.SetActive( !ItemUnlocked(skin.Id) && index == 1 );
            }
        }

        protected override void OnBuyClick(int index)
        {
            // The cost is read before purchase. The row number is converted for the lookup and
            // passed on unchanged to logging and equipping.
            int tempIndex = GetIndex(index);

            var skin = _playerShipData.Skins[tempIndex];

            if (Singleton<Account>.Instance.PurchaseItem(skin.Cost, CurrencyType.HardCurrency))
            {
                base.OnBuyClick(index);
                UnlockItem(skin.Id);

                OnEquipClick(index);
            }
        }

        protected override int CalcMaxPages()
        {
            // With no ship data the total is 0, and (0 - 1) divided by the row count truncates
            // toward zero to 0, so one page is reported.
            int total = (_playerShipData != null) ? _playerShipData.Skins.Length : 0;
            // The last page index again: 12 skins and 6 rows give 1, so two pages are reported.
            return Mathf.CeilToInt((total - 1) / ListItems.Length);
        }
    }
}
