using UnityEngine;

/// <summary>
/// One special mission of the catalogue; Database writes the first one's title and description.
/// </summary>
public class SpecialMissionDataObject : ScriptableObject {
    public string SubTitle;
    public string Description;
    public string TitleLocalisationID;
    public string DescriptionLocalisationID;
    /// <summary>
    /// How many difficulties the mission has, from Normal up.
    /// </summary>
    public int Difficulties = 1;
    public SpecialMission.MissionData Rewards;

    public bool HasDifficulty(int difficulty) {
        return difficulty < Difficulties;
    }

    public void GetReward(int difficulty, out int money, out int gold) {
        SpecialMission.MissionReward reward = Rewards.GetDifficultyReward(difficulty);
        money = reward.SoftCurrencyReward;
        gold = reward.HardCurrencyReward;
    }
}
