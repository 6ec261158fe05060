using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeVel.Player;
using WelbeVel.SavingSystem;
using WelbeVel.Serialize;
using WelbeVel.TimeTools;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
    /// <summary>
    /// The daily reward calendar: a slot a day, generated for a whole cycle and saved. Each UTC day
    /// the next slot unlocks and can be claimed once; after the last slot a new cycle is generated.
    /// </summary>
    public class DailyRewardsUI : MonoBehaviour
    {
        [MenuName]
        public string DailyRewardMenuName;
        public DailyRewardCollectButton[] RewardButtons;
        public RewardBase[] Rewards;
        public float UnlockDelay = 0.3f;

        protected List<GeneratedRewardSaveData> _rewards;
        protected int _day;

        protected virtual void OnEnable()
        {
            CheckRewardsState();
        }

        /// <summary>
        /// Shows each slot as collected, unlocked or locked; true when today's slot can be claimed.
        /// </summary>
        public bool CheckRewardsState()
        {
            _rewards = SerializeToString.XmlDeserializeFromString<List<GeneratedRewardSaveData>>(SecurePlayerPrefs.GetString("DailyRewards", string.Empty));
            _day = SecurePlayerPrefs.GetInt("DailyRewardDay", 0);
            bool canClaim = CanClaimToday();

            // A new cycle on the first start, and on the day after its last slot was claimed.
            if (_rewards == null || (canClaim && _day >= _rewards.Count))
            {
                GenerateRewards();
            }

            for (int i = 0; i < RewardButtons.Length && i < _rewards.Count; i++)
            {
                DailyRewardCollectButton button = RewardButtons[i];
                GeneratedRewardSaveData data = _rewards[i];
                RewardBase reward = GetReward(data.id);
                int index = i;

                button.ButtonIndex = i;
                button.UnlockDelay = UnlockDelay;
                button.OnClick = () => Claim(index);
                button.SetDay(i + 1);
                button.SetName(reward.Name);
                button.SetIcon(reward.Icon, reward.ImageScale);
                button.SetItemAmountText(data.ItemAmount.ToString());

                if (i < _day)
                {
                    button.Setstate(RewardState.Collected);
                }
                else if (i == _day && canClaim)
                {
                    button.Setstate(RewardState.UnLocked);
                }
                else
                {
                    button.Setstate(RewardState.Locked);
                }
            }
            return canClaim;
        }

        protected bool CanClaimToday()
        {
            string claimed = SecurePlayerPrefs.GetString("DailyRewardClaimed", string.Empty);
            if (string.IsNullOrEmpty(claimed))
            {
                return true;
            }
            return DateTime.FromBinary(Convert.ToInt64(claimed)) < ProtectedTime.GetUTCTime().Date;
        }

        /// <summary>
        /// One reward from each reward that can give one, lowest priority first, a slot each.
        /// </summary>
        protected void GenerateRewards()
        {
            _rewards = Rewards.Where(x => x.CanGenerateRewards()).Select(x => x.GenerateRewards()).OrderBy(x => x.RewardPriority).Take(RewardButtons.Length).ToList();
            _day = 0;
            SecurePlayerPrefs.SetString("DailyRewards", SerializeToString.XmlSerializeToString(_rewards));
            SecurePlayerPrefs.SetInt("DailyRewardDay", _day);
        }

        protected RewardBase GetReward(string id)
        {
            return Array.Find(Rewards, x => x.id == id);
        }

        /// <summary>
        /// Marks the slot collected and today claimed, then pays; the menu closes when the reward is done.
        /// </summary>
        protected void Claim(int index)
        {
            DailyRewardCollectButton button = RewardButtons[index];
            GeneratedRewardSaveData data = _rewards[index];

            _day = index + 1;
            SecurePlayerPrefs.SetInt("DailyRewardDay", _day);
            SecurePlayerPrefs.SetString("DailyRewardClaimed", ProtectedTime.GetUTCTime().Date.ToBinary().ToString());
            button.Setstate(RewardState.Collected);

            GetReward(data.id).ClaimReward(data, button.transform.position, () => MenuManager.Instance.CloseMenu(DailyRewardMenuName));
        }
    }
}
