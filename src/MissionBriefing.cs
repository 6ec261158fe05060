/*
 * Fills the briefing panel each time it is enabled, using a mission number set beforehand through
 * the static SetMissionLevel. The briefing text, mission name and objectives come from the
 * inspector lists at index number minus one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class MissionBriefing : MonoBehaviour {

	[SerializeField]List<DialogueData> briefing;
    [SerializeField] List<MissionDataObjective> missionData;
	public Text briefingText;
    public static int staticCurrentMission = 0;
    int currentMission;
    static bool loadToMenu;

    public GameObject hint;
    public Text missionName;
    public Text missionObjectives;

 

    public static void SetMissionLevel(int level) {
        loadToMenu = false;
        staticCurrentMission = level;
    }

	void OnEnable () {
        currentMission = staticCurrentMission;
		SetBriefing ();
	}

	void SetBriefing(){
        // Zero is the unset default, so the panel keeps its previous texts.
        if (currentMission == 0)
        {
            Debug.LogWarning("missionNumber not set, start from the startupscene to set this");
            return;
        }
        if (!loadToMenu)
        {
            // Both lists need an entry per mission: mission 3 reads index 2, and only the first
            // dialogue of its sequence is shown.
            var dataObj = missionData[currentMission-1];
            var objectiveBuilder = new StringBuilder();
            briefingText.text = briefing[currentMission - 1].Dialogue.Dialogues[0].Text;
            missionName.text = dataObj.MissionName;
            for (int i = 0; i < dataObj.Objectives.Length; i++){
                // Each objective becomes a dash-prefixed line.
                objectiveBuilder.Append("- " + dataObj.Objectives[i] + System.Environment.NewLine);
            }
            missionObjectives.text = objectiveBuilder.ToString();
            hint.SetActive(false);
            
        }
        else
        {
            briefingText.text = "going to the menu";
            missionName.text = "going to menu";
            missionObjectives.text = string.Empty;
            hint.SetActive(true);
        }

	}

}
