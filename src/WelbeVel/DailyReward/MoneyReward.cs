/*
 * Defines a daily reward that pays cash. GenerateRewards rolls an amount and a priority weight.
 * ClaimReward sends the rolled amount to FeedBackManager as a cash feedback starting at the
 * reward's UI position, then invokes the callback one second later regardless of time scale.
 */
using UnityEngine;
using System;
using I2.Loc;
using WelbeVel.SavingSystem;
using WelbeVel.Tools;
using DG.Tweening;

namespace WelbeVel.DailyReward
{
    public class MoneyReward : RewardBase
    {
        [Header("Money Reward"), TermsPopup, SerializeField]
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
            // The builder asks for a cash feedback at speed 40, curving left with offsets 5 and 3,
            // no spread, limiting enabled at 20, and 0.1 seconds between deploys.
            FeedBackManager.spawnFeedback(new FeedBackInfo()
                                          .setType(FeedBackInfo.FeedBackType.Cash)
                                          .setStartPosition(UIWorldPos)
                                          .setSpeed(40)
                                          .setAmount((ulong)data.ItemAmount)
                                          .setCurveLeft()
                                          .setCurveOffsetX(5)
                                          .setCurveOffsetY(3)
                                          .setSpread(0)
                                          .setLimitFeedback(true)
                                          .setLimitAmount(20)
                                          .setTimeBetweenDeploy(0.1f)
                                         );

            DOVirtual.DelayedCall(1f, new TweenCallback(callBack), true);
            return;
        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            GeneratedRewardSaveData ret = new GeneratedRewardSaveData();
            ret.id = this.id;
            // Integer Random.Range excludes Max, so Min 100 and Max 200 give 100 to 199; the
            // priority is that amount times RewardPriority.
            ret.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            ret.RewardPriority = ret.ItemAmount * RewardPriority;
            return ret;
        }
        #endregion
    }
}
