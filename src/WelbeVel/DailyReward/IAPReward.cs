/*
 * Defines a daily reward that grants one specific tank. GenerateRewards rolls an amount and a
 * priority for the reward slot. ClaimReward writes the unlocked, upgraded tank stats to secure
 * prefs, refreshes the Shop garage entry if that menu exists, and calls back one second later.
 */
using UnityEngine;
using System;
using I2.Loc;
using WelbeVel.SavingSystem;
using WelbeVel.Tools;
using DG.Tweening;
using WelbeVel.Garage;

namespace WelbeVel.DailyReward
{
    public class IAPReward : RewardBase
    {
        [Header("Tank Reward"), TermsPopup, SerializeField]
        protected string _name = "Daily Rewards/Daily Rewards Title";
        [SerializeField]
        protected Sprite _icon;
        [Header("Amount")]
        public MinMaxInt AmountMinMax;
        public int RewardPriority;

        #region implemented abstract members of UIBase
        public override string Name
        {
            get
            {
                // The stored term key is resolved through I2 localization on each read.
                return ScriptLocalization.Get(_name);
            }
        }

        public override Sprite Icon
        {
            get
            {
                return _icon;
            }
        }

        public override float ImageScale
        {
            get
            {
                return 0.6f;
            }
        }

        public override bool CanGenerateRewards()
        {
            return true;
        }

        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            // The saved stats are kept (a tank already owned keeps its special gun, flag and skin);
            // fresh ones are built when there are none. Either way the tank is unlocked and fully
            // upgraded.
            ShipStats fullStats = CharacterShip.CreateDefaultShipsStats(true);
            // The ?? falls back to the fresh stats when the stored entry deserializes to null.
            ShipStats stats = WelbeVel.Serialize.SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString("German_PanzerIV_Stats", string.Empty)) ?? fullStats;
            stats.Upgrades = fullStats.Upgrades;
            stats.Unlocked = true;

            // save new tank data
            SecurePlayerPrefs.SetString("German_PanzerIV_Stats", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(stats));
            ZPlayerPrefs.Save();

            GarageMenu menu = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
            if (menu != null)
            {
                // The tank is matched by ShipID; a shop without that entry is left untouched.
                int idx = menu.Items.FindIndex(x => x.ShipID == "German_PanzerIV");
                if (idx != -1)
                {
                    menu.ItemPurchased(idx);
                    menu.Items[idx].ShipStatsChanged();
                }
            }

            // The callback runs after one second; the true argument makes the delay ignore
            // Time.timeScale.
            DOVirtual.DelayedCall(1f, new TweenCallback(callBack), true);

            return;
        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            GeneratedRewardSaveData ret = new GeneratedRewardSaveData();
            ret.id = this.id;
            // Integer Random.Range excludes Max: Min 1 and Max 5 give 1 to 4. Priority scales with
            // the roll, so 3 with RewardPriority 10 gives 30.
            ret.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            ret.RewardPriority = ret.ItemAmount * RewardPriority;
            return ret;
        }
        #endregion
    }
}
