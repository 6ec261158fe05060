using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example {
    /// <summary>
    /// The MissionN and SpecialMissionN scenes: the mission object with its data from the
    /// catalogue, and the opening dialogue where the catalogue has one.
    /// </summary>
    public static class MissionScenes {
        public static void Register() {
            for (int n = 1; n <= LevelManager.LastLevelIndex; n++) World.AddBuilder("Mission" + n, BuildMission);
            for (int n = 1; n <= LevelManager.LastSpecialMissionIndex; n++) World.AddBuilder("SpecialMission" + n, BuildSpecialMission);
        }

        private static void BuildMission(Scene scene) {
            GameObject root = Build.Root("Mission");
            int number = int.Parse(scene.name.Substring("Mission".Length));
            root.AddComponent<Mission>().Data = Database.Instance.GetMission(number).Rewards;
            Dialogue(root, scene.name);
        }

        private static void BuildSpecialMission(Scene scene) {
            GameObject root = Build.Root("SpecialMission");
            int number = int.Parse(scene.name.Substring("SpecialMission".Length));
            root.AddComponent<SpecialMission>().Data = Database.Instance.GetSpecialMission(number).Rewards;
            Dialogue(root, scene.name);
        }

        private static void Dialogue(GameObject root, string id) {
            if (!Database.Instance.Dialogues.Exists(x => x.DialogueID == id)) return;
            root.AddComponent<DisplayDialogueText>().Dialogue = Database.Instance.GetDialogueData(id);
        }
    }
}
