/*
 * Fills a mission details panel with the episode title, mission number, title, description, and
 * the money and gold rewards for the current difficulty. Awake overwrites the episode title list
 * with fixed Chinese titles. OnEnable then subscribes to the campaign, special-mission and mission
 * events and shows a first entry. A campaign change sets the title and shows a fixed mission of
 * that episode, while mission events redraw the panel from the database. A list of more than one
 * title marks a campaign panel; otherwise the panel serves special missions.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class MissionDescriptions : MonoBehaviour
{
    [SerializeField]
    public Components DescriptionComponents;
    
    [System.Serializable]
    public class MissionReward
    {
        public int moneyReward;
        public int goldReward;
    }

    [System.Serializable]
    public class missiondata
    {
        public string missionNumber;
        public string missionTitle;
        [TextArea]
        public string description;
        [TextArea]
        public string missionOverview;
        public MissionReward Normal;
        public MissionReward Hard;
        public MissionReward Veteran;
    }

    [System.Serializable]
    public class Components
    {
        public Text episodeTitle;
        public Text missionNumber;
        public Text missionTitle;
        public Text missionDescription;
        public Text missionOverview;
        public Text gold;
        public Text money;
    }

    Localize localise;
    [SerializeField]
    public List<string> episodeTitlesData = new List<string>();

    /// <summary>
    /// Awake runs before OnEnable, so the titles are already filled when the first description is
    /// shown here.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnSetCampaign += EventManager_SetCampaign;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
        EventManager.OnSetMission += EventManager_SetMission;
        ShowFirstDescription();
    }

    private void ShowFirstDescription()
    {
        // More than one title means campaign mode, which opens on episode 0; otherwise special
        // mission 0 is shown.
        if (episodeTitlesData.Count > 1)
        {
            EventManager_SetCampaign(0);
        }
        else
        {
            EventManager_SetSpecialMission(0);
        }
    }

    void OnDisable()
    {
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
        EventManager.OnSetMission -= EventManager_SetMission;
    }

    void Awake()
    {
        localise = GetComponent<Localize>();
        GetMissionData();
    }

    void GetMissionData()
    {
        if (episodeTitlesData.Count > 1)
        {
            // Each existing slot is overwritten by position and the inspector's list length is
            // kept: indices 0 to 6 get fixed titles and any slot past 6 becomes an empty string.
            for (int i = 0; i < episodeTitlesData.Count; i++)
            {
                string tempEpisodesTitleData = "";
                switch (i)
                {
                    case 0:
                        tempEpisodesTitleData = "冷锋";
                        break;
                    case 1:
                        tempEpisodesTitleData = "爆发";
                        break;
                    case 2:
                        tempEpisodesTitleData = "狂热";
                        break;
                    case 3:
                        tempEpisodesTitleData = "标志";
                        break;
                    case 4:
                        tempEpisodesTitleData = "传奇";
                        break;
                    case 5:
                        tempEpisodesTitleData = "入侵";
                        break;
                    case 6:
                        tempEpisodesTitleData = "统治";
                        break;
                }
                episodeTitlesData[i] = tempEpisodesTitleData;
            }
         }
        else
        {
            // An empty list, the default, gets its one entry first, since element 0 is written.
            if (episodeTitlesData.Count == 0)
            {
                episodeTitlesData.Add(string.Empty);
            }
            episodeTitlesData[0] = "特殊行动";
        }
    }
    /// <summary>
    /// 任务
    /// </summary>
    void EventManager_SetMission(int item)
    {
        var missionStats = Singleton<Database>.Instance.GetMission(item);

        // The localized mission text holds a % placeholder that is replaced by the mission number.
        DescriptionComponents.missionNumber.text = ScriptLocalization.Get("Missions Screen/Mission Text").Replace("%", item.ToString());

        // A localisation ID takes priority; with none, the raw SubTitle or Description from the
        // database is shown.
        if (string.IsNullOrEmpty(missionStats.TitleLocalisationID))
        {
            DescriptionComponents.missionTitle.text = missionStats.SubTitle;
        }
        else
        {
            DescriptionComponents.missionTitle.text = ScriptLocalization.Get(missionStats.TitleLocalisationID);
        }

        if (string.IsNullOrEmpty(missionStats.DescriptionLocalisationID))
        {
            DescriptionComponents.missionDescription.text = missionStats.Description;
        }
        else
        {
            DescriptionComponents.missionDescription.text = ScriptLocalization.Get(missionStats.DescriptionLocalisationID);
        }

        DescriptionComponents.missionOverview.text = string.Empty;

        int currentReward;
        int currentGold;
        missionStats.GetReward(Singleton<LoadInScenes>.Instance.Difficulty, out currentReward, out currentGold);
        // Replaying a mission already finished on this difficulty pays half the money, by integer
        // division, and no gold: 151 becomes 75.
        if (LevelManager.IsLevelCompleted(item, Singleton<LoadInScenes>.Instance.Difficulty))
        {
            currentReward /= 2;
            currentGold = 0;
        }
        DescriptionComponents.gold.text = currentGold.ToString();
        DescriptionComponents.money.text = currentReward.ToString();
    }
    /// <summary>
    /// 特殊任务
    /// </summary>
    void EventManager_SetSpecialMission(int item)
    {
        // Same layout as a campaign mission, but the data and completion state come from the
        // special-mission lookups.
        var specialMissionStats = Singleton<Database>.Instance.GetSpecialMission(item);

        DescriptionComponents.missionNumber.text = ScriptLocalization.Get("Missions Screen/Mission Text").Replace("%", item.ToString());

        if (string.IsNullOrEmpty(specialMissionStats.TitleLocalisationID))
        {
            DescriptionComponents.missionTitle.text = specialMissionStats.SubTitle;
        }
        else
        {
            DescriptionComponents.missionTitle.text = ScriptLocalization.Get(specialMissionStats.TitleLocalisationID);
        }

        if (string.IsNullOrEmpty(specialMissionStats.DescriptionLocalisationID))
        {
            DescriptionComponents.missionDescription.text = specialMissionStats.Description;
        }
        else
        {
            DescriptionComponents.missionDescription.text = ScriptLocalization.Get(specialMissionStats.DescriptionLocalisationID);
        }

        DescriptionComponents.missionOverview.text = string.Empty;

        int currentReward;
        int currentGold;
        specialMissionStats.GetReward(Singleton<LoadInScenes>.Instance.Difficulty, out currentReward, out currentGold);
        if (LevelManager.IsSpecialMissionCompleted(item, Singleton<LoadInScenes>.Instance.Difficulty))
        {
            currentReward /= 2;
            currentGold = 0;
        }
        DescriptionComponents.gold.text = currentGold.ToString();
        DescriptionComponents.money.text = currentReward.ToString();
    }
    /// <summary>
    /// SetCampaign
    /// </summary>
    void EventManager_SetCampaign(int item)
    {
        // item must be a valid index into the title list. Episodes 0 to 4 also show a fixed
        // mission (1, 4, 9, 14, 19); any other episode only changes the title.
        DescriptionComponents.episodeTitle.text = episodeTitlesData[item];
        int index = item + 1;
        switch (index)
        {
            case 1:
                EventManager_SetMission(1);
                break;
            case 2:
                EventManager_SetMission(4);
                break;
            case 3:
                EventManager_SetMission(9);
                break;
            case 4:
                EventManager_SetMission(14);
                break;
            case 5:
                EventManager_SetMission(19);
                break;
        }

    }
}
