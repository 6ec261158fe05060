using System;
using UnityEngine;
using WelbeVel.SavingSystem;

namespace WelbeVel.DailyReward
{
    /// <summary>
    /// A kind of daily reward: it generates the amounts for a slot and pays them when claimed.
    /// </summary>
    public abstract class RewardBase : MonoBehaviour
    {
        public string id;

        public abstract string Name { get; }
        public abstract Sprite Icon { get; }
        public abstract float ImageScale { get; }

        public abstract bool CanGenerateRewards();
        public abstract void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack);
        public abstract GeneratedRewardSaveData GenerateRewards();
    }
}
