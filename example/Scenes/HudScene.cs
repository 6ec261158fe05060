using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.UI;

namespace Example {
    /// <summary>
    /// The Essentials scene's HUD: the mission briefing (hidden when the mission begins), the
    /// dialogue box and the abort button.
    /// </summary>
    public static class HudScene {
        public static void Register() {
            World.AddBuilder("Essentials", BuildHud);
        }

        private static void BuildHud(Scene scene) {
            GameObject hud = Build.Root("HUD");
            hud.AddComponent<Canvas>();

            GameObject briefing = Build.Obj("Briefing", hud);
            MissionBriefing missionBriefing = briefing.AddComponent<MissionBriefing>();
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Briefing").text, missionBriefing);
            missionBriefing.missionName = Build.Label(briefing, "MissionName");
            missionBriefing.missionObjectives = Build.Label(briefing, "Objectives");
            missionBriefing.briefingText = Build.Label(briefing, "BriefingText");
            missionBriefing.hint = Build.Obj("Hint", briefing);
            hud.AddComponent<MissionStatusEvent>().OnStart.AddListener(() => briefing.SetActive(false));

            GameObject dialogue = Build.Obj("Dialogue", hud);
            DialogueText dialogueText = dialogue.AddComponent<DialogueText>();
            dialogueText.DialogueBox = Build.Obj("Box", dialogue);
            dialogueText.Portrait = Build.Add<Image>(dialogueText.DialogueBox, "Portrait");
            dialogueText.NameText = Build.Label(dialogueText.DialogueBox, "Name");
            dialogueText.LineText = Build.Label(dialogueText.DialogueBox, "Line");
            dialogueText.NextButton = Build.UIButton(dialogueText.DialogueBox, "Next", "继续");

            AbortMission abort = hud.AddComponent<AbortMission>();
            Build.Button(hud, "Abort", "放弃任务", abort.OnAbortButton);
        }
    }
}
