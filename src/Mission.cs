using UnityEngine;

/// <summary>
/// The mission of a MissionN scene: when the player starts the battle it hands its data to the
/// finish screens and begins.
/// </summary>
public class Mission : MonoBehaviour {
    [System.Serializable]
    public class MissionReward {
        public int SoftCurrencyReward;
        public int HardCurrencyReward;
    }

    /// <summary>
    /// The mission's reward for each difficulty.
    /// </summary>
    [System.Serializable]
    public class MissionData {
        public MissionReward Normal;
        public MissionReward Hard;
        public MissionReward Veteran;

        public MissionReward GetDifficultyReward(int difficulty) {
            switch (difficulty) {
                case 1:
                    return Hard;
                case 2:
                    return Veteran;
                default:
                    return Normal;
            }
        }
    }

    public MissionData Data;

    protected virtual void OnEnable() {
        LoadInScenes.OnDoneHandler += Begin;
    }

    protected virtual void OnDisable() {
        LoadInScenes.OnDoneHandler -= Begin;
    }

    protected virtual void Begin() {
        RegisterData();
        MissionEvents.MissionBegin();
    }

    protected virtual void RegisterData() {
        MissionEvents.RegisterMissionData(Data);
    }
}
