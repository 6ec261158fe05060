namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// The saved record of an opened treasure, kept with its rewards.
    /// </summary>
    [System.Serializable]
    public class TreasureInfoSaveData
    {
    }
}
