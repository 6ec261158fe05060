/*
 * Shared base for a paged shop list of customizable items. Awake loads the list of unlocked item
 * ids, builds TotalItems rows from the SkinItem prefab, wires their buttons and relabels captions.
 * OnEnable fetches the current player ship from the shop menu and draws the current page. A row
 * click stores its row number in _currentItemIndex, and GetIndex turns row plus page into an index
 * into the item data. Subclasses supply the save key, analytics id, page count and per-row
 * drawing, and unlocks are saved back through SecurePlayerPrefs as an XML list.
 */
using System;
using System.Collections.Generic;
using Serialize = WelbeVel.Serialize.SerializeToString;
using UI = WelbeVel.UI;
using Utility = WelbeVel.Utility;
using Garage = WelbeVel.Garage;
using IAP = WelbeVel.IAP;
using Analytics = WelbeVel.Analytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WelbeVel.Customization
{
    public abstract class CustomizationUI : MonoBehaviour
    {
        public UnityEngine.UI.Text PageCountText;
        public UI.UIButton NextButton;
        public UI.UIButton PreviewButton;
        public UI.UIButton BuyButton;
        public UI.UIButton VideoAdButton;
        public Image CurrentCurrency;
        [UnityEngine.Space]
        public int TotalItems;
        public Transform SpawnParent;
        public SkinItem SkinItemPrefab;
        [UnityEngine.Space]
        public Sprite HardCurrencyIcon;
        public Sprite SoftCurrencyIcon;

        /// <summary>
        /// One entry per spawned row, reused on every page. An entry is null when the prefab has no
        /// SkinItem.
        /// </summary>
        protected SkinItem[] ListItems;

        protected Garage.GarageMenu _garageMenu;
        protected GaragePlayer _garagePlayer;
        protected PlayerShipData _playerShipData;

        protected List<string> _unlockedItems;

        /// <summary>
        /// _currentPageIndex is zero-based. _currentItemIndex is a row number on the current page,
        /// not a position in the item data.
        /// </summary>
        protected int _currentPageIndex;
        protected int _currentItemIndex;

        /// <summary>
        /// ItemUnlocked treats this id as always owned, and SkinId substitutes it for an empty
        /// saved id.
        /// </summary>
        protected const string defaultSkinId = "Default";

        protected virtual string unLockSaveId { get { return string.Empty; } }
        protected virtual string analyticsId { get { return string.Empty; } }

        protected virtual void Awake()
        {
            // The id list is stored as one XML string under the subclass's key. A null result is
            // replaced by an empty list, so Contains and Add below have a list to use.
            _unlockedItems = Serialize.SerializeToString.XmlDeserializeFromString<List<string>>(SecurePlayerPrefs.GetString(unLockSaveId, string.Empty));

            if (_unlockedItems == null)
                _unlockedItems = new List<string>();

            // CreateButtons fills ListItems, which GetIndex and the subclasses' UpdateItems read
            // directly, so it runs before any drawing.
            CreateButtons();    
            // making this buy button always disabled
            if (BuyButton != null)
                BuyButton.gameObject.SetActive(false);

            SetButtonInfo();
            GetAllChildren();
        }

        private void GetAllChildren()
        {
            // Searches from two levels above this panel, so this object needs a parent and a
            // grandparent. Only active objects are visited, and each matching name gets its first
            // Text child relabelled with a fixed Chinese caption.
            Transform[] allchildren = transform.parent.parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allchildren.Length; i++)
            {
                if (allchildren[i].name == "Weapons")
                {
                    allchildren[i].GetComponentInChildren<UnityEngine.UI.Text>().text = "装备";
                }
                else if (allchildren[i].name == "Flags")
                {
                    allchildren[i].GetComponentInChildren<UnityEngine.UI.Text>().text = "旗帜";
                }
                else if (allchildren[i].name == "Skins")
                {
                    allchildren[i].GetComponentInChildren<UnityEngine.UI.Text>().text = "皮肤";
                }
                else if (allchildren[i].name == "PowerUps")
                {
                    allchildren[i].GetComponentInChildren<UnityEngine.UI.Text>().text = "辅助";
                }
            }
        }

          

        private void SetButtonInfo()
        {
            if (NextButton != null)
            {
                // Unlike SkinItem, this skips inactive Text children. Captions other than Next and
                // Previous pass through unchanged.
                NextButton.GetComponentInChildren<Text>().text = GetButtontext(NextButton.GetComponentInChildren<Text>().text);
            }
            if (PreviewButton != null)
            {
                PreviewButton.GetComponentInChildren<Text>().text = GetButtontext(PreviewButton.GetComponentInChildren<Text>().text);
            }
        }

        private string GetButtontext(string label)
        {
            switch (label) {
                case "Next":
                    label = "下一页";
                    break;
                case "Previous":
                    label = "上一页";
                    break;
            }
            return label;
        }

        protected virtual void OnEnable()
        {
            // The panel reads its ship from the menu registered as "Shop". If that menu or its
            // current item is missing, the cached player and ship data keep their earlier values
            // and nothing is drawn.
            _garageMenu = Garage.ItemSelect<GaragePlayer>.GetInstance("Shop") as Garage.GarageMenu;   

            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garagePlayer = _garageMenu.CurrentItem;
                _playerShipData = _garagePlayer.PlayerShipData;
                // Passing true makes the subclass highlight the equipped row and move
                // _currentItemIndex onto it.
                UpdateItems(_currentPageIndex, true);
            }

            if (VideoAdButton != null)
            {
                // This listener is added on every enable. Only SkinUI removes it in OnDisable, so
                // it is removed first here, or on other panels each reopen would add one more.
                VideoAdButton.onClick.RemoveListener(OnClickVideoAd);
                VideoAdButton.onClick.AddListener(OnClickVideoAd);
                VideoAdButton.gameObject.SetActive(false);
                // The ad button starts hidden on each enable, and SkinUI's preview logic can show
                // it again. An interstitial ad is also requested on each enable.
                Singleton<IAP.IAPManager>.Instance.ShowInterstitialAd1();
            }
               
        }

        protected virtual void OnDisable()
        {
            // Reapplies the saved skin, so a skin that was only previewed is taken off the ship
            // when the panel closes.
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garageMenu.CurrentItem.SetSkin(_garageMenu.CurrentItem.ShipStats.SkinId);
            }
        }

        protected Sprite GetCurrencyIcon(CurrencyType currencyType)
        {
            // Any other currency type returns null.
            switch (currencyType)
            {
                case CurrencyType.HardCurrency:
                    return HardCurrencyIcon;
                case CurrencyType.SoftCurrency:
                    return SoftCurrencyIcon;
            }
            return null;
        }

        protected virtual void CreateButtons()
        {
            if (NextButton != null)
            {
                NextButton.onClick.AddListener(OnNextClick);
            }

            if (PreviewButton != null)
            {
                PreviewButton.onClick.AddListener(OnPreviewClick);
            }

            // The array length is fixed here from TotalItems. All paging math multiplies or
            // divides by this length, so it is the number of rows per page.
            ListItems = new SkinItem[TotalItems];
            for (int i = 0; i < TotalItems; i++)
            {
                var newButton = Instantiate(SkinItemPrefab.gameObject, SpawnParent);
                Utility.UtilityFunctions.ResetLocalRectTransform((RectTransform)newButton.transform);

                var skinItem = newButton.GetComponent<SkinItem>();
                ListItems[i] = skinItem;

                if (skinItem == null)
                    continue;

                // Each iteration captures a fresh copy, because the loop variable i is one
                // variable shared by all the lambdas and would read as TotalItems by the time a
                // click runs.
                int tempIndex = i;

                if (skinItem.EquipButton)
                {
                    // The equip, preview and picture buttons all receive the row number, not the
                    // item index. The overrides convert it with GetIndex.
                    skinItem.EquipButton.onClick.AddListener(delegate
                    {
                        OnEquipClick(tempIndex);
                        Test(tempIndex);
                    });
                }

                if (skinItem.PreviewButton)
                {
                    skinItem.PreviewButton.onClick.AddListener(delegate
                    {
                        OnPreviewClick(tempIndex);
                    });
                }

                if (skinItem.SkinImageButton)
                {
                    skinItem.SkinImageButton.onClick.AddListener(delegate
                    {
                        OnPreviewClick(tempIndex);
                    });
                }
            }

            if (BuyButton != null)
            {
                BuyButton.onClick.AddListener(delegate {
                    OnBuyClick();
                });
            }
        }
        private void Test(int value)
        {

        }

        /// <summary>
        /// The base drawing only refreshes the page caption and the page buttons. The overrides
        /// that fill the rows use index and resetSelection.
        /// </summary>
        protected virtual void UpdateItems(int index, bool resetSelection = false)
        {
            SetPageText();
            UpdateButtons();
        }

        protected virtual int GetIndex(int index)
        {
            // Converts a row to an item index on the current page. With 6 rows, row 3 on page 2
            // gives 3 + 6 * 2 = 15.
            return index + ListItems.Length * _currentPageIndex;
        }

        protected virtual int GetIndex(int index,int currentIndex)
        {
            // Same conversion for an explicit page, used while drawing a page passed in as a
            // parameter.
            return index + ListItems.Length * currentIndex;
        }

        protected virtual void OnEquipClick(int index)
        {
            // Clears the previous row's highlight before storing the new row. Both indices must
            // lie within ListItems.
            var skinItem = ListItems[_currentItemIndex];
            skinItem.Selected.Invoke(false);

            _currentItemIndex = index;

            skinItem = ListItems[_currentItemIndex];
            skinItem.Selected.Invoke(true);
        }

        protected virtual void OnPreviewClick(int index)
        {
            // Same highlight move as an equip click. The overrides then try the item on without
            // saving it.
            var skinItem = ListItems[_currentItemIndex];
            skinItem.Selected.Invoke(false);

            _currentItemIndex = index;

            skinItem = ListItems[_currentItemIndex];
            skinItem.Selected.Invoke(true);
        }

        protected virtual void OnBuyClick()
        {
            // Hands on the stored row number, so the overload's log and lookup refer to the last
            // row clicked.
            OnBuyClick(_currentItemIndex);
        }

        protected virtual void OnBuyClick(int index)
        {
            // The event text records the row number, not the item index.
            Analytics.AnalyticsManager.CreateEvent(analyticsId, "Purchased "+ index);
        }

        protected virtual int CalcMaxPages()
        {
            // Zero means a single page. Subclasses return the last zero-based page index.
            return 0;
        }

        protected void UpdateButtons()
        {
            if (NextButton != null)
                NextButton.Interactable = _currentPageIndex + 1 <= CalcMaxPages();

            if (PreviewButton != null)
                PreviewButton.Interactable = _currentPageIndex > 0;
        }

        protected virtual void OnNextClick()
        {
            int maxPages = CalcMaxPages();
            if (_currentPageIndex + 1 <= maxPages)
            {
                _currentPageIndex++;
                // The selection is a row, so the new page starts from its equipped row, as on open.
                UpdateItems(_currentPageIndex, true);
                if (BuyButton != null)
                    BuyButton.gameObject.SetActive(false);
                if (VideoAdButton != null)
                    VideoAdButton.gameObject.SetActive(false);
                PreviewButton.Interactable = true;
            }
            NextButton.Interactable = _currentPageIndex < maxPages;
        }
        /// <summary>
        /// This overload steps back one page and is wired to the panel's PreviewButton, which
        /// carries the Previous caption. The int overload previews a single row.
        /// </summary>
        protected virtual void OnPreviewClick()
        {
            // At page 0 nothing is redrawn, and the button is only made non-interactive.
            if (_currentPageIndex - 1 >= 0)
            {
                _currentPageIndex--;
                UpdateItems(_currentPageIndex, true);
                if (BuyButton != null)
                    BuyButton.gameObject.SetActive(false);
                if (VideoAdButton != null)
                    VideoAdButton.gameObject.SetActive(false);
                NextButton.Interactable = true;
            }
            else
                PreviewButton.Interactable = false;
        }

        protected virtual void SetPageText()
        {
            if (PageCountText != null)
                PageCountText.text = "页数 " + (_currentPageIndex + 1) + "/" + (CalcMaxPages() + 1);
        }

        protected virtual bool ItemUnlocked(string id)
        {
            // The default id is owned without being stored, so it never needs to appear in the
            // saved list.
            if (id == CustomizationUI.defaultSkinId)
                return true;

            return _unlockedItems.Contains(id);
        }

        protected string SkinId(string id)
        {
            // Null or empty ids map to the default id, so a ship with no saved choice matches the
            // default item.
            if (string.IsNullOrEmpty(id))
                return CustomizationUI.defaultSkinId;

            return id;
        }

        protected virtual void UnlockItem(int index)
        {
            // The index is into the ship's skin array. Indices past its end and null entries are
            // ignored.
            if (index < _playerShipData.Skins.Length)
            {
                var skin = _playerShipData.Skins[index];

                if (skin != null)
                {
                    UnlockItem(skin.Id);
                }
            }
        }

        protected virtual void UnlockItem(string id)
        {
            // Unlocking hides the purchase and ad buttons even when the id was already owned.
            if (BuyButton != null)
                BuyButton.gameObject.SetActive(false);
            if (VideoAdButton != null)
                VideoAdButton.gameObject.SetActive(false);

            // Duplicates are not added. The whole list is rewritten to storage after each new id.
            if (!_unlockedItems.Contains(id))
            {
                _unlockedItems.Add(id);
                SecurePlayerPrefs.SetString(unLockSaveId, Serialize.SerializeToString.XmlSerializeToString(_unlockedItems));
            }
        }

        protected virtual void OnClickVideoAd()
        {
            // The unlock runs later, from the video handler's callback, and uses whatever row and
            // page are current at that moment.
            VideoAdHandler.Instance.ShowRewardVideo(UnLockFreeItem);
        }

        protected virtual void UnLockFreeItem()
        {
            // Converts the selected row on the current page to a skin index, unlocks that skin,
            // then equips it through the subclass's equip logic.
            int index = GetIndex(_currentItemIndex);
            Skin skin = _playerShipData.Skins[index];
            UnlockItem(skin.Id);
            OnEquipClick(_currentItemIndex);
        }
    }
}
