namespace WelbeVel.SavingSystem
{
    /// <summary>
    /// One generated daily reward as saved: which reward gives it, how much, and its priority.
    /// </summary>
    [System.Serializable]
    public class GeneratedRewardSaveData
    {
        public string id;
        public int ItemAmount;
        public int RewardPriority;
    }
}
