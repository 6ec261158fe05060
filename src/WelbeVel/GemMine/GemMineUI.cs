/*
 * Runs a timed gem-mine screen backed by a purchasable product. The saved state (GemMineSaveData)
 * holds the gem list, an active flag and an end time, and TimeInfo turns that end time into
 * remaining and normalized time. MenuUpdate rebuilds the view: it saves the data, toggles the buy
 * and collect buttons, spawns gem icons and tweens a cart toward the elapsed fraction. Update
 * refreshes counts, timers and state text every frame. Collecting credits hard currency for the
 * gems reached and deactivates the mine, and a completed purchase of ProductId runs MenuUpdate
 * again.
 */
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelbeVel.Analytics;
using WelbeVel.Hub;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;
using WelbeVel.MiniGames.Treasury;
using WelbeVel.UI;
using WelbeVel.Utility;
using Random = UnityEngine.Random;

namespace WelbeVel.GemMine
{

    public class GemMineUI : MonoBehaviour
    {
        protected int _currentGemMineState = -1;

        [Header("GemMineUI")]
        [SerializeField]
        protected int MaxGems = 5;
        [SerializeField]
        protected long MaxHours = 24;

        public int MaxDays = 7;
        public int UnlockLvl = 1;
        public int MaxTreasures = 5;
        
        public GemItemUI[] GemsPrefabs;
        [Header("Treasures")]
        public TreasuryItemsData TreasuryItemsData;
        public Transform SpawnParent;
        public GameObject TreasuryUI;

        [Header("IAP")]
        [IAPProductsName]
        public string ProductId;
        /// <summary>
        /// Looked up once in Awake from ProductId and compared by reference in OnProductPurchase.
        /// </summary>
        protected IAPProduct _product;

        [Header("Cart")]
        public RectTransform Cart;
        public RectTransform StartPoint;
        public RectTransform EndPoint;
        public RectTransform[] CartGems;

        [Header("UI")]
        public Text PriceText;
        public UIButton BuyButton;
        public UIButton CollectGemsButton;
        public RectTransform GemImageSpawn;
        /// <summary>
        /// Gem icons currently under GemImageSpawn, in the order of _gemMineSaveData.Gems;
        /// ResetGemMine destroys and clears them.
        /// </summary>
        protected List<GemItemUI> _spawnedGems = new List<GemItemUI>();
        public Text InCardText;
        public Text RemainingTimeText;
        public Text NextGemTimeText;
        public Text GemMineCurrentState;

        [Header("Localization")]
        [TermsPopup] public string ActiveStateLocalization = "GemMine/Active";
        [TermsPopup] public string InActiveStateLocalization = "GemMine/InActive";
        [TermsPopup] public string DayLocalization = "GemMine/Day";
        [TermsPopup] public string DaysLocalization = "GemMine/Days";
        [TermsPopup] public string FullLocalization = "GemMine/Full";
        /// <summary>
        /// Cached translated strings, refilled by SetLocalizationText on enable and on every
        /// language change.
        /// </summary>
        protected string _activeStateLocalization;
        protected string _inActiveStateLocalization;
        protected string _dayLocalization;
        protected string _daysLocalization;
        protected string _fullLocalization;



        /// <summary>
        /// Rebuilt from the saved end time in Awake and in every MenuUpdate, so a new end time set
        /// by SetActive takes effect there.
        /// </summary>
        protected TimeInfo _timeInfo;
        [Header("Cheats")] 
        public long CheatTime = 0;



        /// <summary>
        /// The cart's fill animation. While it plays, SetUIInformation leaves the cart position to
        /// it.
        /// </summary>
        protected Tween _cartTween;
        /// <summary>
        /// Last fill fraction, from 0 to 1, given to SetCartPosition; CalcGemAmount turns it into
        /// the shown gem count.
        /// </summary>
        protected float _currentPos;
        
        protected GemMineSaveData _gemMineSaveData;
        protected GemMineTab _gemMineTab;

        protected void Awake()
        {
           
            // Loaded before TimeInfo is built, because the timer comes from the saved end time.
            _gemMineSaveData = GemMineSaveData.Load();
            _timeInfo = new TimeInfo(_gemMineSaveData.Time, MaxHours);
      
            _product = IAPManager.Instance.GetProduct(ProductId);
            // Logs an analytics event each time the screen wakes while the product is still
            // unpurchased.
            if (!_product.IsPurchased)
            {
                AnalyticsManager.CreateEvent("GemMine", "Opened while unpurchased");
            }
            
            if (PriceText != null && _product != null)
            {
                // The price arrives through a callback, so the text is filled in whenever the
                // store returns the metadata.
                _product.GetProductMetadata(metadata => { PriceText.text = metadata.localizedPriceString; });
            }

            if (CollectGemsButton != null)
            {
                CollectGemsButton.onClick.AddListener(OnClickCollectGems);
            }

            if (BuyButton != null)
            {
                BuyButton.onClick.AddListener(OnClickBuy);
            }


            MenuUpdate();
           
            
            
        }

        void AdjustGemPrefabs()
        {
            var gemPrefabsList = GemsPrefabs.ToList();
            // Each removal takes the list's current last entry: with 7 prefabs the calls are
            // RemoveAt(6) and then RemoveAt(5).
            gemPrefabsList.RemoveAt(GemsPrefabs.Length-1);
            gemPrefabsList.RemoveAt(gemPrefabsList.Count-1);
            GemsPrefabs = null;

            // Swaps the last two remaining prefabs, then sets Value to 200 on the one now second
            // to last, which was the last. With 7 prefabs this leaves 5, and the fifth moves to
            // fourth place with Value 200. Needs at least four prefabs: two to drop and two to
            // swap.
            var lastGem = gemPrefabsList[gemPrefabsList.Count - 1];
            gemPrefabsList[gemPrefabsList.Count - 1] = gemPrefabsList[gemPrefabsList.Count - 2];
            gemPrefabsList[gemPrefabsList.Count - 2] = lastGem;

            gemPrefabsList[gemPrefabsList.Count - 2].Value = 200;

            GemsPrefabs = gemPrefabsList.ToArray();
        }

        private void SetState()
        {
            BuyButton.gameObject.SetActive(false);
        }

        protected void OnEnable()
        {
            
            // Subscribed here and removed in OnDisable, so language changes refresh the text only
            // while the screen is enabled.
            LocalizationManager.OnLocalizeEvent += SetLocalizationText;
            SetLocalizationText();
       
            IAPManager.Instance.OnPurchase.AddListener(OnProductPurchase);
            // The cheat offset does not survive a disable and re-enable.
            CheatTime = 0;
        }
        protected void OnDisable()
        {
            
            LocalizationManager.OnLocalizeEvent -= SetLocalizationText;
            IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
        }

        protected virtual void SetLocalizationText()
        {
            _activeStateLocalization = ScriptLocalization.Get(ActiveStateLocalization);
            _inActiveStateLocalization = ScriptLocalization.Get(InActiveStateLocalization);
            _dayLocalization = ScriptLocalization.Get(DayLocalization);
            _daysLocalization = ScriptLocalization.Get(DaysLocalization);
            _fullLocalization = ScriptLocalization.Get(FullLocalization);
        }
        protected virtual void OnProductPurchase(IAPProduct product)
        {
            if (product == null || _product == null)
            {
                return;
            }
         
            // Reacts only to this screen's own product, compared by reference.
            if (_product == product)
            {
                AnalyticsManager.CreateEvent("GemMine", "Purchased");
                MenuUpdate();
            }
        }


        /// <summary>
        /// Stops the cart animation and destroys every spawned gem icon, so a respawn starts empty.
        /// Null entries, such as icons already destroyed, are skipped.
        /// </summary>
        protected void ResetGemMine()
        {
            if (_cartTween != null)
            {
                _cartTween.Kill();
            }

            foreach (var spawnedGem in _spawnedGems)
            {
                if (spawnedGem != null)
                {
                    Destroy(spawnedGem.gameObject);
                }
            }
            _spawnedGems.Clear();
        }
        protected virtual void SpawnGems(int[] gemIndex)
        {
            ResetGemMine();

            for (var i = 0; i < gemIndex.Length; i++)
            {
                // Each entry of gemIndex picks a prefab by index, so every value must lie in
                // 0..GemsPrefabs.Length-1; in MenuUpdate, GenerateGems is given that length.
                var gemObj = Instantiate(GemsPrefabs[gemIndex[i]].gameObject, GemImageSpawn);
                UtilityFunctions.ResetLocalTransform((RectTransform)gemObj.transform);
                var gem = gemObj.GetComponent<GemItemUI>();
                gem.SetActive(true, i *0.15f);
                _spawnedGems.Add(gem);
                
            }

        }
        protected virtual void SetCartPosition(float value)
        {
            // A value of 0 puts the cart at StartPoint and a value of 1 puts it at EndPoint.
            Cart.transform.localPosition = Vector3.Lerp(StartPoint.localPosition, EndPoint.localPosition, value);

            // Uses Length + 1 steps. With 4 cart gems, value 0.5 gives floor(5 * 0.5) = 2 visible,
            // and all 4 show from 0.8 on.
            var gemCartToShow = Mathf.FloorToInt((CartGems.Length + 1) * value);
            for (var i = 0; i < CartGems.Length; i++)
            {
                if (CartGems[i] != null)
                {
                    CartGems[i].gameObject.SetActive(i + 1 <= gemCartToShow);
                }
            }

            if (_spawnedGems != null)
            {
                // Gems whose share of the list has been reached jump into the cart: with 5 gems
                // and value 0.5, floor(2.5) = 2, so the first two jump. A gem jumps only when its
                // image is enabled and it is not already playing, and CartGems[0] is the target.
                gemCartToShow = Mathf.FloorToInt(_spawnedGems.Count * value);
                for (var i = 0; i < _spawnedGems.Count; i++)
                {
                    var gem = _spawnedGems[i];
                    if (gem.gameObject != null && gem.GemImage.enabled && gemCartToShow > i && !gem.IsPlaying())
                    {
                        gem.DoJumpFx(CartGems[0].transform, 1f);
                    }
                }
            }

            
            _currentPos = value;
        }
        protected void MenuUpdate()
        {
            // Rebuilt and saved on every call, so a SetActive or a collect done just before is
            // stored and picked up by the timer.
            _timeInfo = new TimeInfo(_gemMineSaveData.Time, MaxHours);
            GemMineSaveData.Save(_gemMineSaveData);

            if (CollectGemsButton != null)
            {
                CollectGemsButton.gameObject.SetActive(_product.IsPurchased);
            }

            if (BuyButton != null)
            {
                BuyButton.gameObject.SetActive(!_product.IsPurchased);
            }

            _currentPos = 0;
            // A purchased mine that is inactive is started at once: new gems, a new cycle of
            // MaxHours, then a second call to show the new cycle.
            if (_product.IsPurchased)
            {
                if (_gemMineSaveData.Active)
                {
                    SetCartPosition(0);
                    _gemMineSaveData.GenerateGems(GemsPrefabs.Length, MaxGems, true);
                    SpawnGems(_gemMineSaveData.Gems);
                    _timeInfo.CheatMinutes = CheatTime;
                    _timeInfo.UpdateTime();
                    // Animates from 0 to the elapsed fraction over 5 seconds after a 0.3 second
                    // delay, calling SetCartPosition at each step. SetUpdate(true) runs it on
                    // unscaled time, so it also moves while Time.timeScale is 0.
                    _cartTween = DOVirtual.Float(0, (float)_timeInfo.NormalizedTimeInvert, 5f, SetCartPosition)
                        .SetDelay(0.3f).SetUpdate(true);
                }
                else
                {
                    _gemMineSaveData.GenerateGems(GemsPrefabs.Length, MaxGems, true);
                    _gemMineSaveData.SetActive(MaxHours);

                    MenuUpdate();
                }
            }
            else
            {
                // An unpurchased mine still shows generated gems as a preview; the cart animates
                // only if the saved data is already active.
                _gemMineSaveData.GenerateGems(GemsPrefabs.Length, MaxGems,true);
                SpawnGems(_gemMineSaveData.Gems);

                if (_gemMineSaveData.Active)
                {
                    _timeInfo.CheatMinutes = CheatTime;
                    _timeInfo.UpdateTime();
                    _cartTween = DOVirtual.Float(0, (float)_timeInfo.NormalizedTimeInvert, 5f, SetCartPosition)
                        .SetDelay(0.3f).SetUpdate(true);
                }
                else
                {
                    SetCartPosition(0);
                }
            }
        }

        protected int CalcGemAmount(float value)
        {
            // Counts the first floor(count * value) gems and sums their prefab values. With gems
            // valued 10, 10, 20, 20, 50 and value 0.7, floor(3.5) = 3, so the result is 40.
            var gemAmount = Mathf.FloorToInt(_gemMineSaveData.Gems.Length * value);
            var finalGemAmount = 0;
            for (var i = 0; i < gemAmount; i++)
            {
                finalGemAmount += GemsPrefabs[_gemMineSaveData.Gems[i]].Value;
            }
            
            return finalGemAmount;
        }


        protected virtual void Update()
        {
            // Runs every frame, so timers and counts follow the clock without any events.
            SetUIInformation();
        }

        protected virtual void SetUIInformation()
        {
            if (_gemMineSaveData.Active)
            {
                _timeInfo.CheatMinutes = CheatTime;
                _timeInfo.UpdateTime();
                // The timer sets the cart directly only when there is no tween or it has finished,
                // so the opening animation isn't overridden; && binds before ||.
                if (_cartTween != null && !_cartTween.IsPlaying() || _cartTween == null)
                {
                    SetCartPosition((float)_timeInfo.NormalizedTimeInvert);
                }

               // The count follows the cart's displayed position, not the clock, so it grows with
               // the animation.
               var gemAmount = CalcGemAmount(_currentPos);
                if(InCardText != null)
                {
                    if (gemAmount == 0)
                    {
                        InCardText.text = "<Color=#B40000FF>" + gemAmount+"/"+MaxGems + "</Color>";
                    }
                    else
                    {
                        InCardText.text = "<Color=Green>" + gemAmount+ "/" + MaxGems + "</Color>";
                    }
                    
                }

                if (RemainingTimeText != null)
                {
                 
                    RemainingTimeText.text =  DrawTime(_timeInfo.TimeSpan);
                }
           

                if (NextGemTimeText != null)
                {

                    // NormalizedTime is the remaining time over the full cycle, so 0 or less means
                    // the cycle has ended.
                    if (_timeInfo.NormalizedTime <= 0)
                    {
                        NextGemTimeText.text = "<Color=#B40000FF>00:00:00</Color>";
                    }
                    else
                    {
                        // Works out the next gem from the elapsed fraction. With MaxHours 24,
                        // MaxGems 5 and 0.5 elapsed, floor(2.5) + 1 = 3, which is due once 3 * 4.8
                        // = 14.4 hours have passed.
                        var nextGem = Math.Floor(_timeInfo.NormalizedTimeInvert * MaxGems) + 1;


                        // Remaining time at which that gem is due. In the example, 24 - 14.4 = 9.6
                        // hours; subtracting that from the remaining 12 hours shows 2.4 hours
                        // until the next gem.
                        var realSecOffset = TimeSpan.FromHours(MaxHours) - TimeSpan.FromHours(MaxHours /(double) MaxGems * nextGem);

                        NextGemTimeText.text = DrawTime(_timeInfo.TimeSpan - realSecOffset);
                    }
                }
                
                if (CollectGemsButton != null)
                {
                    // Collecting is possible only once at least one gem has been reached.
                    CollectGemsButton.Interactable = gemAmount>0;
                }
                
                if (GemMineCurrentState != null)
                {

                    if (_timeInfo.NormalizedTime <= 0)
                    {
                        GemMineCurrentState.text = "<Color=#B40000FF>" + _inActiveStateLocalization + "</Color>";
                    }
                    else
                    {
                        GemMineCurrentState.text = "<Color=Green>" + _activeStateLocalization + "</Color>";
                    }
                }
            }
            else
            {

                // An inactive mine shows an empty count, placeholder timers and the inactive
                // state.
                if (InCardText != null)
                {
                    InCardText.text = "<Color=#B40000FF>0/" + MaxGems + "</Color>";
                }

                if (RemainingTimeText != null)
                {
                    RemainingTimeText.text = "--:--:--";

                }

                if (NextGemTimeText != null)
                {
                    NextGemTimeText.text = "--:--:--";
            
                }
                
                
                if (GemMineCurrentState != null)
                {
                    GemMineCurrentState.text = "<Color=#B40000FF>" + _inActiveStateLocalization + "</Color>";
                }
            }
        }

        protected virtual string DrawTime(TimeSpan time)
        {
            // Two or more days show as a plural day count and exactly one day as singular. Shorter
            // spans show as HH:MM:SS, and zero or negative spans show in red as 00:00:00. For
            // example, 1 day and 5 hours shows only the one day.
            if (time.Days > 1)
            {
                return "<Color=Green>" + System.String.Concat(time.Days, " ", _daysLocalization) + "</Color>";
            }
            
            if (time.Days > 0)
            {
                return "<Color=Green>" + System.String.Concat(time.Days, " ", _dayLocalization)+ "</Color>";
            }

            if (time.Ticks <= 0)
            {
                return "<Color=#B40000FF>00:00:00</Color>";
            }
            
            return "<Color=Green>"+System.String.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds)+"</Color>";
        }

        protected virtual void OnClickCollectGems()
        {
            // Uses the clock's elapsed fraction, not the cart's animated position, so the credit
            // can be larger than the count shown while the tween is still running.
            _timeInfo.UpdateTime();
            var gemAmount = CalcGemAmount((float)_timeInfo.NormalizedTimeInvert);
            WelbeVel.Singleton<Account>.Instance.HardCurrency += gemAmount;
            GemMineCollectedGems.AddCollectedGem(gemAmount);
            // Deactivating makes the next MenuUpdate start a new cycle if the product is
            // purchased.
            _gemMineSaveData.Active = false;
            MenuUpdate();
        }
        /// <summary>
        /// MenuUpdate runs right after the purchase request, so it shows the state from before the
        /// store answers; OnProductPurchase shows the bought mine once the purchase arrives.
        /// </summary>
        protected virtual void OnClickBuy()
        {
            Debug.Log("buy gem mine!");
            IAPManager.Instance.BuyProduct(ProductId);
            MenuUpdate();
        }
    }
}
