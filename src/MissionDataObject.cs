using UnityEngine;

/// <summary>
/// One campaign mission of the catalogue; Database writes its title and description.
/// </summary>
public class MissionDataObject : ScriptableObject
{
    public string SubTitle;
    public string Description;
    public string TitleLocalisationID;
    public string DescriptionLocalisationID;
    /// <summary>
    /// How many difficulties the mission has, from Normal up.
    /// </summary>
    public int Difficulties = 1;
    public Mission.MissionData Rewards;

    public bool HasDifficulty(int difficulty)
    {
        return difficulty < Difficulties;
    }

    public void GetReward(int difficulty, out int money, out int gold)
    {
        Mission.MissionReward reward = Rewards.GetDifficultyReward(difficulty);
        money = reward.SoftCurrencyReward;
        gold = reward.HardCurrencyReward;
    }
}
