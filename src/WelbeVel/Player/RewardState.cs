namespace WelbeVel.Player
{
    /// <summary>
    /// The state of one day slot of the daily rewards.
    /// </summary>
    public enum RewardState
    {
        None,
        Locked,
        UnLocked,
        Collected
    }
}
