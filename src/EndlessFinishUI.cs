/*
 * Fills the end-of-wave screen for endless mode on top of MissionFinishUI's bars. OnEnable picks
 * the wave stats by FailType (the current wave's stats on Complete, running totals otherwise),
 * copies the kill and item-drop amounts, then calls SetEndScreenResult and pauses time. On
 * Complete the wave rewards plus the ship's bonus are added to the Account at once; on Failed the
 * bars only show totals that include the repair cost. Account change events keep the currency
 * labels current, a reward video adds the wave reward again, and a repair video reports a Repair
 * special as used.
 */
using UnityEngine;
using UnityEngine.Events;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.UI;

public class EndlessFinishUI : MissionFinishUI
{
    /// <summary>
    /// Chosen in OnEnable from EndlessManager; SetEndScreenResult and RewardVideoComplete read it,
    /// so they depend on OnEnable having run first.
    /// </summary>
    private EndlessManager.WaveStats stats;
    public UIButton RepairVideo;

    public GameObject RepairPulse;
    public StatsBar SpecialWeaponShopCurrency;

    private void OnEnable()
    {
        Account.Instance.OnChanged += this.OnAccountChanged;
        if (RewardVideo != null)
        {
            RewardVideo.Interactable = true;
        }

        if (RepairVideo != null)
        {
            RepairVideo.Interactable = true;
            // Removing before adding leaves a single listener even when the screen is enabled more
            // than once.
            RepairVideo.onClick.RemoveListener(this.OnRepairClick);
            RepairVideo.onClick.AddListener(this.OnRepairClick);
            RepairPulse.SetActive(true);
        }

        if (CurrentEpisodeText != null)
        {
            CurrentEpisodeText.text = EndlessManager.Instance.CurrentWave.ToString();
        }

        switch (FailType)
        {
            case MissionFinishUI.eFailType.Complete:
                stats = EndlessManager.Instance.CurrentWaveStats;

                this.SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                this.SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
                EndlessManager.Instance.ResetPlayer();
                break;
            case MissionFinishUI.eFailType.Failed:
                stats = EndlessManager.Instance.TotalWaveStats;
                // Only the failed case reads a repair cost; in other cases _repairCost keeps
                // whatever value it already had.
                _repairCost = GameStats.Instance.DamageCost;
          
                break;
            default:
                stats = EndlessManager.Instance.TotalWaveStats;
                break;
        }

        _unitsDestroyed = stats.KillRewards;
        // The stats hold item drops as floats, rounded to whole amounts here; Mathf.RoundToInt
        // rounds halves to even, so 12.5 becomes 12.
        _itemDropsMoney = Mathf.RoundToInt(stats.ItemDropsSoft);
        _itemDropsGold = Mathf.RoundToInt(stats.ItemDropsHard);

        CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
        CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

        SetEndScreenResult();

        Time.timeScale = 0f;
        Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;
    }


    private void OnDisable()
    {
        Account.Instance.OnChanged -= this.OnAccountChanged;
    }


    protected void OnAccountChanged()
    {
        // The special weapon shop labels are refreshed only after a completed wave, matching
        // OnEnable, which fills them only in that case.
        if(FailType == MissionFinishUI.eFailType.Complete)
        {
            this.SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
            this.SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
        }

        CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
        CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
    }

    protected override void SetEndScreenResult()
    {
        // data starts null so each case loads the current ship's data from Database.
        PlayerShipData data = null;
        switch (FailType)
        {
            case MissionFinishUI.eFailType.Complete:
                var moneyReward = stats.WaveRewardsSoft + stats.KillRewards;
                var goldReward = stats.WaveRewardsHard;

                if (data == null)
                {
                    data = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
                }

                // The bonus is the extra part of the multiplied reward, truncated toward zero: 150
                // soft with a multiplier of 1.25 gives (int)(187.5 - 150) = 37, and a multiplier
                // of 1 gives 0.
                softBonus = (int)(moneyReward * data.RewardMultiplier - moneyReward);
                hardBonus = (int)(goldReward * data.RewardMultiplier - goldReward);

                SetBarStats(this.MissionRewardBar, 0f, moneyReward, goldReward, false);

                SetBarStats(this.GoldenShipBonus, Speed, softBonus, hardBonus, false);

                // The totals include the bonuses, which match the amounts actually added below.
                SetBarStats(TotalBar, Speed * 2f, moneyReward + softBonus, goldReward + hardBonus, false, true);
                //add currency after result
                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
                SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
                // The labels above were written from the balance before the award; the reward and
                // bonus are added only now, and PulseEffect receives the new balance.
                Account.Instance.SoftCurrency += moneyReward + softBonus;
                Account.Instance.HardCurrency += goldReward + hardBonus;



                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 3f);
                break;
            // A failed run adds nothing to the Account in this method; its bars only display
            // amounts.
            case MissionFinishUI.eFailType.Failed:

                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

                // The kill rewards have their own row here, so they are not in the wave reward.
                moneyReward = stats.WaveRewardsSoft;
                goldReward = stats.WaveRewardsHard;

                if (data == null)
                {
                    data = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
                }

                softBonus = (int)(moneyReward * data.RewardMultiplier - moneyReward);
                hardBonus = (int)(goldReward * data.RewardMultiplier - goldReward);

                SetBarStats(this.MissionRewardBar, 0f, moneyReward, goldReward);

                SetBarStats(this.GoldenShipBonus, Speed, softBonus, hardBonus);

                SetBarStats(this.UnitsDestroyedBar, Speed * 2f, _unitsDestroyed, 0f);

                SetBarStats(this.ItemDropsBar, Speed * 3f, _itemDropsMoney, _itemDropsGold);

                SetBarStats(this.RepairBar, Speed * 4f, _repairCost, 0, true);

                // The repair cost comes off soft money only: wave 100, bonus 25, drops 40, repair
                // 30 and kills 50 give 100 + 25 + 40 - 30 + 50 = 185 soft, and gold has no repair
                // term.
                var missionTotal = moneyReward + softBonus + _itemDropsMoney - _repairCost + _unitsDestroyed;
                var goldTotal = goldReward + hardBonus + _itemDropsGold;

                SetBarStats(TotalBar, Speed * 5f, missionTotal, goldTotal, false);
                break;
            default:
                break;
        }

        // SaveSpecials runs for every FailType, including the default case that sets no bars.
        Account.Instance.SaveSpecials();
    }

    /// <summary>
    /// Only a completed wave gets a video reward: the wave and kill rewards are added once more
    /// without the ship bonus, the mission bar shows them doubled, and the video button is disabled
    /// until the screen is enabled again.
    /// </summary>
    protected override void RewardVideoComplete()
    {
        switch (FailType)
        {
            case MissionFinishUI.eFailType.Complete:

                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
                SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
                var moneyReward = stats.WaveRewardsSoft + stats.KillRewards;
                var goldReward = stats.WaveRewardsHard;
                // With 100 wave soft and 50 from kills, another 150 soft is added and the mission
                // bar shows 300.
                Account.Instance.HardCurrency += goldReward;
                Account.Instance.SoftCurrency += moneyReward;

                SetBarStats(this.MissionRewardBar, 0.2f, moneyReward * 2, goldReward * 2);

                SetBarStats(TotalBar, Speed, moneyReward, goldReward);

                PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2f);
                RewardVideo.Interactable = false;
                AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Wave");
                break;
            case MissionFinishUI.eFailType.Failed:
                break;
            default:
                break;
        }
    }

    protected void OnRepairClick()
    {
        VideoAdHandler.Instance.ShowRewardVideo(this.RepairVideoComplete);
    }

    protected void RepairVideoComplete()
    {
        // Reports one Repair special as used through EventManager, then disables the repair button
        // and its pulse, so the repair is offered once each time the screen is enabled.
        EventManager.SpecialUsed(SpecialType.Repair, 1);

        RepairVideo.Interactable = false;
        RepairPulse.SetActive(false);
    }
}
