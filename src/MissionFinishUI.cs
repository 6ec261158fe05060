/*
 * Builds the end-of-mission payout screen for a normal or special mission. It reads the run's
 * stats, works out each reward line, counts the lines up one after another and credits the total
 * to the account. ShowMissionFinishScreen or ShowSpecialMissionFinishScreen stores the mission
 * data, fills the header texts, copies GameStats and calls SetEndScreenResult. FailType picks the
 * full reward path or the drops-and-repairs path. A rewarded-video button then adds gold after a
 * loss or pays the mission reward again after a win. Tweens are kept in _tweenPool so
 * KillAllTweens can stop them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Analytics;
using WelbeVel.IAP;
using WelbeVel.UI;

public class MissionFinishUI : MonoBehaviour
{


    [System.Serializable]
    public class StatsBar
    {
        public Text CashText;
        public Transform CashObject;
        public Text GoldText;
        public Transform GoldObject;
        public CanvasGroup CanvasGroup;
        [HideInInspector]
        public float CurrentCashCount;
        [HideInInspector]
        public float CurrentGoldCount;
    }

    [System.Serializable]
    public class DifficultyInfo
    {
        public string Difficulty;
        public string LocalisedID;
        public Color Color;
    }

    public enum eFailType
    {
        Failed,
        Complete,

    }

	 [Space]
	 public eFailType FailType;
	 /// <summary>
	 /// Indexed directly by the difficulty level, so an entry is needed for every level used.
	 /// LocalisedID is used when set; otherwise the plain Difficulty text is shown.
	 /// </summary>
	 public DifficultyInfo[] Difficultys;
	 public Text DifficultyText;
	 public Text CurrentEpisodeText;
	 public Text CurrentMissionText;

    [Space]
	 public StatsBar MissionRewardBar;
	 public StatsBar GoldenShipBonus;
	 public StatsBar UnitsDestroyedBar;
	 public StatsBar ItemDropsBar;
	 public StatsBar RepairBar;
	 public StatsBar TotalBar;

    [Space]
	 public WelbeVel.UI.UIButton RewardVideo;
	 public StatsBar CurrentCurrency;

	 public float Speed = 1f;

	 /// <summary>
	 /// Which of the normal or special mission fields is non-null decides the branch taken in
	 /// SetEndScreenResult and RewardVideoComplete.
	 /// </summary>
	 protected Mission.MissionReward _missionReward;
     protected SpecialMission.MissionReward _specialMissionReward;
     protected Mission.MissionData _missionData;
     protected SpecialMission.MissionData _specialMissionData;
	 protected int softBonus;
	 protected int hardBonus;
	 protected bool _replay;
	 public int GoldReward = 2;

	 protected List<DG.Tweening.Tween> _tweenPool = new List<DG.Tweening.Tween>();

	 /// <summary>
	 /// Both Show methods overwrite these starting values from GameStats before SetEndScreenResult
	 /// reads them.
	 /// </summary>
	 protected int _unitsDestroyed = 500;
	 protected int _itemDropsMoney = 100;
	 protected int _itemDropsGold = 14;
	 protected int _repairCost = 500;




    protected void Awake()
    {
        if (RewardVideo != null)
        {
            RewardVideo.onClick.AddListener (OnClick);
        }
        GetChildsObj();
	}
    private void GetChildsObj()
    {

        // The search starts at the parent, so siblings and their children are included. Matching
        // is by exact object name, once at Awake.
        Transform[] transArrays = transform.parent.GetComponentsInChildren<Transform>();

        for (int i = 0; i < transArrays.Length; i++)
        {
            if (transArrays[i].name == "iap_btn")
            {
                transArrays[i].gameObject.SetActive(false);
            }
            if (transArrays[i].name == "HouseAd")
            {
                transArrays[i].gameObject.SetActive(false);
            }
            if (transArrays[i].name == "FacebookBTN")
            {
                transArrays[i].gameObject.SetActive(false);
            }
            if (transArrays[i].name == "doubleRewardBtn")
            {
                transArrays[i].gameObject.SetActive(false);
            }
            if (transArrays[i].name == "FreeGoldBtn")
            {
                transArrays[i].gameObject.SetActive(false);
            }


        }

    }

    /*
         * MISSION FINISHED UI
         */


    public void ShowMissionFinishScreen(Mission.MissionData missionData)
    {
        if (RewardVideo != null)
            RewardVideo.Interactable = true;
        _missionData = missionData;
        if (CurrentEpisodeText != null && LoadInScenes.Instance != null)
		    CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
        if (CurrentMissionText != null && LoadInScenes.Instance != null)
            CurrentMissionText.text = LoadInScenes.Instance.CurrentMission.ToString();

        // Falls back to difficulty 0 when there is no LoadInScenes.
        int diff = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;
        DifficultyText.text = (!string.IsNullOrEmpty(Difficultys[diff].LocalisedID) ? I2.Loc.ScriptLocalization.Get(Difficultys[diff].LocalisedID) : Difficultys[diff].Difficulty);
        DifficultyText.color = Difficultys[diff].Color;

        _unitsDestroyed = (int) GameStats.Instance.UnitsDestroyed;
        _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
        _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
        _repairCost = GameStats.Instance.DamageCost;

        SetEndScreenResult();

        // Pauses gameplay. The count-ups, fades and pulses still play because each tween calls
        // SetUpdate(true).
        Time.timeScale = 0;
    }

    public void ShowSpecialMissionFinishScreen(SpecialMission.MissionData missionData)
    {
        if (RewardVideo != null)
            RewardVideo.Interactable = true;
        _specialMissionData = missionData;
        if (CurrentEpisodeText != null && LoadInScenes.Instance != null)
            CurrentEpisodeText.text = LoadInScenes.Instance.CurrentCampaign.ToString();
        if (CurrentMissionText != null && LoadInScenes.Instance != null)
            CurrentMissionText.text = LoadInScenes.Instance.CurrentSpecialMission.ToString();

        int diff = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;
        DifficultyText.text = (!string.IsNullOrEmpty(Difficultys[diff].LocalisedID) ? I2.Loc.ScriptLocalization.Get(Difficultys[diff].LocalisedID) : Difficultys[diff].Difficulty);
        DifficultyText.color = Difficultys[diff].Color;

        _unitsDestroyed = (int)GameStats.Instance.UnitsDestroyed;
        _itemDropsMoney = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpCash);
        _itemDropsGold = Mathf.RoundToInt(GameStats.Instance.TotalPickedUpGold);
        _repairCost = GameStats.Instance.DamageCost;

        SetEndScreenResult();

        Time.timeScale = 0;
    }

	 /// <summary>
	 /// Computes the payout, starts the staggered count-ups and adds the totals, less the drops
	 /// already banked at pickup, to the account. It runs once per screen show; calling it again
	 /// would pay again.
	 /// </summary>
	 protected virtual void SetEndScreenResult()
    {
        int softCurrency = 0;
        int hardCurrency = 0;

        int diff = LoadInScenes.Instance != null ? LoadInScenes.Instance.Difficulty : 0;


		switch (FailType)
		{

            case eFailType.Complete:

                int softReward, hardReward;

                if(_missionData != null)
                {
                    _missionReward = _missionData.GetDifficultyReward(diff);
                    softReward = _missionReward.SoftCurrencyReward;
                    hardReward = _missionReward.HardCurrencyReward;

                }
                else
                {
                    _specialMissionReward = _specialMissionData.GetDifficultyReward(diff);
                    softReward = _specialMissionReward.SoftCurrencyReward;
                    hardReward = _specialMissionReward.HardCurrencyReward;
                }
                
                // Decided once as the screen opens, before LevelManager records this clear, and
                // kept for RewardVideoComplete.
                _replay = LevelManager.IsLevelCompleted(-1, -1);

                if(LoadInScenes.Instance.isDailyMission)
                {
                    // Daily missions double the soft reward and mark daily slot 1 or 2 as done,
                    // and the replay cut does not apply to them. A replay otherwise gets half the
                    // soft reward and no hard currency; for example, 75 becomes 37 by integer
                    // division.
                    softReward *= 2;
                    if (LoadInScenes.Instance.dailyMissionNumber == 1)
                    {
                        SecurePlayerPrefs.SetInt("dailyMission1Completed", 1);
                    }
                    else if(LoadInScenes.Instance.dailyMissionNumber == 2)
                    {
                        SecurePlayerPrefs.SetInt("dailyMission2Completed", 1);
                    }
                    
                }
                else
                {
                    if (_replay)
                    {
                        softReward /= 2;
                        hardReward = 0;
                    }
                }
            
			    // The balance texts start from the balance before drops, matching CurrentCashCount
			    // set below.
			    CurrentCurrency.CashText.text = (Account.Instance.SoftCurrency - _itemDropsMoney).ToString();
			    CurrentCurrency.GoldText.text = (Account.Instance.HardCurrency - _itemDropsGold).ToString();

			    PlayerShipData data = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
			    // Only the extra part of the multiplier is kept. For example, soft 100 at
			    // multiplier 1.5 gives a bonus of 50, and a multiplier of 1 gives 0; the cast
			    // truncates toward zero.
			    softBonus = (int)(softReward * data.RewardMultiplier - softReward);
			    hardBonus = (int)(hardReward * data.RewardMultiplier - hardReward);

			    // Each bar starts Speed seconds after the one before, so the lines count up in
			    // order. MissionRewardBar starts at once.
			    SetBarStats (MissionRewardBar, 0f, softReward, hardReward);
			    SetBarStats (GoldenShipBonus, Speed, softBonus, hardBonus);
			    SetBarStats (UnitsDestroyedBar, Speed * 2f, _unitsDestroyed);
			    SetBarStats (ItemDropsBar, Speed * 3f, _itemDropsMoney, _itemDropsGold);
			    // invert only changes the shown sign to minus; the repair cost is subtracted in
			    // the total below.
			    SetBarStats (RepairBar, Speed * 4f, _repairCost, invert: true);

			    // Worked total: reward 100, bonus 50, drops 30, repair 20 and units 40 give 100 +
			    // 50 + 30 - 20 + 40 = 200 soft.
			    softCurrency = softReward + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
			    hardCurrency = hardReward + hardBonus + _itemDropsGold;
			    SetBarStats (TotalBar, Speed * 5f, softCurrency, hardCurrency);

			    // The drops were banked at pickup: the old balances are those before the drops and
			    // only the rest is credited, so PulseEffect shows old and then new, a rise of the total.
			    CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency - _itemDropsMoney;
			    CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency - _itemDropsGold;
			    Account.Instance.HardCurrency += hardCurrency - _itemDropsGold;
			    Account.Instance.SoftCurrency += softCurrency - _itemDropsMoney;


			    // The pulse starts together with the TotalBar count-up, both at Speed * 5.
			    PulseEffect (CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 5f);
                break;

            case eFailType.Failed:



                // A failure has no mission reward or bonus, so the bars move one slot earlier: the
                // total comes at Speed * 3 and the pulse at Speed * 4.
                SetBarStats (UnitsDestroyedBar, 0f, _unitsDestroyed);
			    SetBarStats (ItemDropsBar, Speed, _itemDropsMoney, _itemDropsGold);
			    SetBarStats (RepairBar, Speed * 2f, _repairCost, invert: true);

			    // This total can be negative. For example, drops 10, units 5 and repair 40 give
			    // -25, and then -35 is added to the soft balance because the 10 in drops were
			    // already banked.
			    softCurrency = _itemDropsMoney - _repairCost + _unitsDestroyed;
			    hardCurrency = _itemDropsGold;
			    SetBarStats (TotalBar, Speed * 3f, softCurrency, hardCurrency);

			    CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency - _itemDropsMoney;
			    CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency - _itemDropsGold;

			    CurrentCurrency.CashText.text = (Account.Instance.SoftCurrency - _itemDropsMoney).ToString();
			    CurrentCurrency.GoldText.text = (Account.Instance.HardCurrency - _itemDropsGold).ToString();

			    Account.Instance.HardCurrency += hardCurrency - _itemDropsGold;
			    Account.Instance.SoftCurrency += softCurrency - _itemDropsMoney;

			    PulseEffect (CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 4f);
			    break;

		}

		// Runs for both outcomes, after the balances have changed.
		Account.Instance.SaveSpecials ();
		IAPManager.Instance.ShowInterstitialAd ();
	}

	bool isReplay(int curMission)
	{
		return true;
	}

    protected void SetBarStats(StatsBar statsBar, float delay, float cash = 0f, float gold = 0f, bool invert = false, bool fade = true)
    {
        if (statsBar.CashText != null)
        {
			// Counts from the bar's current value to the target over Speed seconds; delay only
			// shifts the start. The value is written back, so a later call on the same bar, as in
			// RewardVideoComplete, continues from the number shown.
			DG.Tweening.Tween tween =  DG.Tweening.DOVirtual.Float(statsBar.CurrentCashCount, cash, Speed, (a) =>
                {
                    statsBar.CurrentCashCount = a;
                    // Cash is rounded and prefixed with "- " when invert is set; gold always shows
                    // "+ ".
                    statsBar.CashText.text = (invert ? "- " : "+ ") + Mathf.Round(a).ToString();
                });
            _tweenPool.Add(tween);
            tween.SetUpdate(true);
            tween.SetDelay(delay);
        }


        if (statsBar.GoldText != null)
        {
			DG.Tweening.Tween tween = DG.Tweening.DOVirtual.Float(statsBar.CurrentGoldCount, gold, Speed, (a) =>
                {
                    statsBar.CurrentGoldCount = a;
                    statsBar.GoldText.text = "+ " + Mathf.Round(a).ToString();
                });
            tween.SetUpdate(true);
            tween.SetDelay(delay);
			_tweenPool.Add(tween);
        }

        if (statsBar.CanvasGroup != null && fade)
        {
            // Alpha drops to 0 at once, so the bar stays hidden until its delay passes and then
            // fades in over 0.5 seconds.
            statsBar.CanvasGroup.alpha = 0;
			statsBar.CanvasGroup.DOFade(1f, 0.5f).SetDelay(delay).SetUpdate(true);
        }
    }

    protected void PulseEffect(StatsBar CurrentCurrency, int newCashCurrency, int newGoldCurrency, float delay)
    {
        // Skipped when the new balance equals the stored value. Otherwise the old value is shown
        // at once and switched to the new one when the punch starts after the delay.
        if (CurrentCurrency.CashObject != null && newCashCurrency != CurrentCurrency.CurrentCashCount)
        {
            if (CurrentCurrency.CashText != null)
            {
                CurrentCurrency.CashText.text = CurrentCurrency.CurrentCashCount.ToString();

            }
			DG.Tweening.Tween tween = CurrentCurrency.CashObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5).
                SetDelay(delay).SetUpdate(true).OnStart(() =>
                {
                    if (CurrentCurrency.CashText != null)
                    {
                        CurrentCurrency.CashText.text = newCashCurrency.ToString();
                    }
                });
            _tweenPool.Add(tween);
        }

        if (CurrentCurrency.GoldObject != null && newGoldCurrency != CurrentCurrency.CurrentGoldCount)
        {
            if (CurrentCurrency.GoldText != null)
            {
                CurrentCurrency.GoldText.text = CurrentCurrency.CurrentGoldCount.ToString();
            }
			DG.Tweening.Tween tween = CurrentCurrency.GoldObject.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.6f, 5).
                SetDelay(delay).SetUpdate(true).OnStart(()=>
                {
                    if (CurrentCurrency.GoldText != null)
                    {
                        CurrentCurrency.GoldText.text = newGoldCurrency.ToString();
                    }
                });
            _tweenPool.Add(tween);
        }
    }

    protected void OnClick()
    {
        VideoAdHandler.Instance.ShowRewardVideo(RewardVideoComplete);
    }

    /// <summary>
    /// Stops every tracked count-up and pulse and empties the list. The CanvasGroup fades are not
    /// in the pool and keep running.
    /// </summary>
    public void KillAllTweens()
    {
        foreach (var v in _tweenPool)
        {
            if(v != null)
                v.Kill();
        }
        _tweenPool.Clear();
    }

    protected virtual void RewardVideoComplete()
    {
        
        switch (FailType)
        {
            case eFailType.Failed:

                // Adds GoldReward hard currency and pulses the balance after 0.2 seconds.
                // Disabling the button limits this to once per screen show, since the Show methods
                // re-enable it.
                Account.Instance.HardCurrency += GoldReward;
                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, 0.2f);
                RewardVideo.Interactable = false;
                AnalyticsManager.CreateEvent("VideoRewards", "2 Gold after Loss");

                break;
            case eFailType.Complete:
                // Sets the pulse start to the balances before the video payout, so the pulse goes
                // from the old amount to the new one.
                CurrentCurrency.CurrentCashCount = Account.Instance.SoftCurrency;
                CurrentCurrency.CurrentGoldCount = Account.Instance.HardCurrency;

                int softReward, hardReward;

                // Reuses the reward stored by SetEndScreenResult and repeats its replay cut, but
                // not the daily doubling.
                if (_missionReward != null)
                {
                    softReward = _missionReward.SoftCurrencyReward;
                    hardReward = _missionReward.HardCurrencyReward;
                }
                else
                {
                    softReward = _specialMissionReward.SoftCurrencyReward;
                    hardReward = _specialMissionReward.HardCurrencyReward;
                }

                if (_replay && !LoadInScenes.Instance.isDailyMission)
                {
                    softReward /= 2;
                    hardReward = 0;
                }
                Account.Instance.HardCurrency += hardReward;
                Account.Instance.SoftCurrency += softReward;
                
                // The bar shows the adjusted reward paid twice, the first time doubled on a daily
                // mission.
                int paidSoft = softReward * (LoadInScenes.Instance.isDailyMission ? 3 : 2);
                // For example, a daily soft reward of 100 was paid as 200 and now 100 more, so the
                // bar counts to 300. A replay reward of 80 pays 40 twice, so the bar shows 80.
                SetBarStats(MissionRewardBar, 0.2f, paidSoft, hardReward * 2);

                // Same terms as the first total with only the mission part replaced; softBonus and
                // hardBonus are not doubled.
                int soft = paidSoft + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
                int hard = hardReward * 2 + hardBonus + _itemDropsGold;
                SetBarStats(TotalBar, Speed, soft, hard);
                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2);
                RewardVideo.Interactable = false;
                AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Win");

                break;
        }

    }
}
