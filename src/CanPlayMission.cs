/*
 * Drives a mission-selection screen: numbered mission buttons split across episode tabs, Hard and
 * Veteran difficulty buttons, and a rewarded-video unlock. Start reads the unlocked-level count,
 * labels and enables the buttons, wires their clicks, and opens the tab holding the latest
 * unlocked mission. Tab changes, button clicks and the episode choice all end in SetMission.
 * SetMission stores a one-based selectedLevel, highlights the button, refreshes the difficulty
 * controls and raises the mission event for other listeners. StartMission later reads
 * selectedLevel to check the ship and unlock rules before loading the scenes.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

public class CanPlayMission : MonoBehaviour
{

    /// <summary>
    /// Number of unlocked levels, read once in Start; mission index i counts as unlocked when i is
    /// below it.
    /// </summary>
    int currentLevel;
    /// <summary>
    /// Button last put in the Selected state, so the next selection can return it to Active.
    /// </summary>
    private ButtonStateGroup lastButton;
    public UIToggleGroup DifficultyToggleGroup;

    protected UISwitchMenu _switchMenu;
    [Header("UI"),SerializeField]
    public Text EpisodeNumber;
    [Space]
    public GameObject NormalCompleted;
    public GameObject HardCompleted;
    public GameObject VeteranCompleted;
    public GameObject HardLocked;
    public GameObject VeteranLocked;
    public UIButton HardButton;
    public UIButton VeteranButton;
    [Space]
    public UIButton UnlockMissionVideoAd;

    /// <summary>
    /// One button per mission in mission order: list position i is mission index i and is labelled
    /// i + 1.
    /// </summary>
    public List<ButtonStateGroup> buttons = new List<ButtonStateGroup>();

    /// <summary>
    /// One-based mission number of the current selection, set only by SetMission.
    /// </summary>
    private int selectedLevel;
    private int selectedCampaign;

    /// <summary>
    /// Listeners are attached in Awake so they are in place before Start selects the first tab and
    /// difficulty.
    /// </summary>
    protected virtual void Awake()
    {
        _switchMenu = GetComponent<UISwitchMenu>();
        _switchMenu.OnIndexChanged.AddListener(OnMenuChanged);
        if (DifficultyToggleGroup != null)
        {
            DifficultyToggleGroup.OnSelected += OnDifficultyChanged;
        }
        if (UnlockMissionVideoAd != null)
        {
            UnlockMissionVideoAd.onClick.AddListener(OnUnlockMissionVideoAd);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // currentLevel must be set first, because the button states, the SetMission checks and the
        // tab choice all read it.
        currentLevel = LevelManager.Instance.UnlockedLevels;
        SetButtonsActive();
        SetButtonsOnClickEvents();
        // currentLevel - 1 is the zero-based index of the latest unlocked mission; with 12
        // unlocked, index 11 is below 17 and opens tab 2.
        SetEpisode(currentLevel - 1);

        // The toggle group starts on the stored difficulty setting.
        DifficultyToggleGroup.SelectedIndex = Singleton<LoadInScenes>.Instance.Difficulty;

        GetAllChildren();
    }
	void SetStateGroup()
    {
        Transform[] transforms = buttons[0].GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].GetComponent<Text>() != null)
            {
                Debug.Log("名称:" +transforms[i].name +"_内容:"+ transforms[i].GetComponent<Text>().text);
            }
            else
            {
                Debug.Log("组件名称:" + transforms[i].name);
            }
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
    /// <summary>
    /// 获取所有的子节点，修改文本为中文  PlayMission
    /// </summary>
    void GetAllChildren()
    {
        // Searches the parent and everything under it, so matching objects outside this
        // component's own hierarchy are found too. Names must match exactly; for "Button" only the
        // word EPISODE is swapped and the rest of the label, such as a number, is kept.
        Transform[] transforms = transform.parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length; i++)
        {

            if (transforms[i].name=="MISSIONS_BTN (1)")
            {
                transforms[i].GetComponentInChildren<Text>().text = "战斗";
            }
            else if (transforms[i].name == "New (1)")
            {
                transforms[i].GetComponentInChildren<Text>().text = "新";
            }
            else if (transforms[i].name == "Unlock difficulty")
            {
                transforms[i].GetComponentInChildren<Text>().text = "解锁难度\n<size=17> 广告 </size> ";
            }
            else if (transforms[i].name == "Button")
            {
                string temp =(transforms[i].GetComponentInChildren<Text>().text);
                temp = temp.Replace("EPISODE", "剧情");
                transforms[i].GetComponentInChildren<Text>().text = temp;
            }




        }
    }


    /// <summary>
    /// The thresholds are zero-based mission indices and must match the clamp ranges in
    /// OnMenuChanged: 0 to 2 pick tab 0, 3 to 9 pick tab 1, and so on, and anything 35 or above
    /// picks tab 6. The parameter hides the currentLevel field.
    /// </summary>
    protected void SetEpisode(int currentLevel)
    {
        if (currentLevel < 3)
        {
            _switchMenu.SetSelection(0);
        }
        else if (currentLevel < 10)
        {
            _switchMenu.SetSelection(1);
        }
        else if (currentLevel < 17)
        {
            _switchMenu.SetSelection(2);
        }
        else if (currentLevel < 24)
        {
            _switchMenu.SetSelection(3);
        }
        else if (currentLevel < 28)
        {
            _switchMenu.SetSelection(4);
        }
        else if (currentLevel < 35)
        {
            _switchMenu.SetSelection(5);
        }
        else
        {
            _switchMenu.SetSelection(6);
        }
        // The same index is then selected directly, so the mission's button is highlighted inside
        // the opened tab.
        SetMission(currentLevel);
    }

    protected void SetButtonsOnClickEvents()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            // The loop variable is copied on each pass: every lambda would otherwise share one
            // for-loop variable and each button would call SetMission(buttons.Count).
            int tempInt = i;
            buttons[i].OnClick.AddListener(() => { SetMission(tempInt); });
        }
    }

    /// <summary>
    /// Picks the mission a tab preselects: the latest unlocked mission, clamped into that tab's
    /// index range. With currentLevel 12, tab 1 clamps 11 to 9 (mission 10), while tab 4 clamps it
    /// up to 24, past the unlocked range, so SetMission stores it but highlights nothing.
    /// </summary>
    protected void OnMenuChanged(int index)
    {
        RectTransform newMenu = _switchMenu.Menus[index];
        EventManager.SetCampain(index);
        if (EpisodeNumber != null)
        {
            // The localized episode string holds a % placeholder that becomes the one-based tab
            // number, so tab 0 shows 1.
            EpisodeNumber.text = ScriptLocalization.Get("Missions Screen/Episode Text").Replace("%", (index + 1).ToString());
        }
        int tempCurrentLevel = currentLevel - 1;
        // Index values outside 0 to 6 match no case and leave the selection as it was.
        switch (index)
        {
            case 0:
                SetMission(Mathf.Clamp(tempCurrentLevel, 0, 2));
                break;
            case 1:
                SetMission(Mathf.Clamp(tempCurrentLevel, 3, 9));
                break;
            case 2:
                SetMission(Mathf.Clamp(tempCurrentLevel, 10, 16));
                break;
            case 3:
                SetMission(Mathf.Clamp(tempCurrentLevel, 17, 23));
                break;
            case 4:
                SetMission(Mathf.Clamp(tempCurrentLevel, 24, 27));
                break;
            case 5:
                SetMission(Mathf.Clamp(tempCurrentLevel, 28, 34));
                break;
            case 6:
                SetMission(Mathf.Clamp(tempCurrentLevel, 35, 41));
                break;
        }
    }

    /// <summary>
    /// The index parameter is the zero-based mission index. The stepped-down difficulty is compared
    /// with the stored setting at the end, so a refresh only happens when the two differ.
    /// </summary>
    protected void SetDifficultyUnlockedUI(int index)
    {
        if (LevelManager.Instance != null)
        {
            // Unlock level for this mission: above 0 opens Hard, above 1 opens Veteran. When
            // called from SetMission or the ad callback, index + 1 and selectedLevel name the same
            // mission.
            int difficulty = LevelManager.Instance.GetDifficultyUnlocked(index + 1);
            var mission = Singleton<Database>.Instance.GetMission(selectedLevel);

            // Completion is checked per difficulty with the same 0, 1, 2 numbering passed to
            // HasDifficulty.
            bool completed = LevelManager.IsLevelCompleted(selectedLevel, 0);

            if (NormalCompleted != null)
            {
                NormalCompleted.SetActive(completed);
            }

            bool hasDifficulty = mission.HasDifficulty(1);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 1);

            if (UnlockMissionVideoAd != null)
            {
                UnlockMissionVideoAd.Interactable = true;
            }

            if (HardCompleted != null)
            {
                // A completion mark shows only when the mission offers that difficulty at all.
                HardCompleted.SetActive(completed && hasDifficulty);
            }

            if (HardButton != null)
            {
                bool state = difficulty > 0 && hasDifficulty;
                HardButton.Interactable = state;
                // The lock overlay is always the inverse of the button's interactable state.
                HardLocked.SetActive(!state);
            }

            hasDifficulty = mission.HasDifficulty(2);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 2);

            if (VeteranCompleted != null)
            {
                VeteranCompleted.SetActive(completed && hasDifficulty);
            }

            if (VeteranButton != null)
            {
                bool state = difficulty > 1 && hasDifficulty;
                VeteranButton.Interactable = state;
                VeteranLocked.SetActive(!state);
            }

            // The stored setting steps down until this mission supports it. Example: stored 2,
            // unlock level 1, mission offers both: the Veteran check fails so it becomes 1, the
            // Hard check passes, and 1 is written back. In the first check hasDifficulty still
            // holds the Veteran result.
            int currentDifficultySetting = Singleton<LoadInScenes>.Instance.Difficulty;
            if (currentDifficultySetting == 2)
            {
                if (!hasDifficulty || difficulty < 2)
                {
                    currentDifficultySetting = 1;
                }
            }

            if (currentDifficultySetting == 1)
            {
                if (!mission.HasDifficulty(1) || difficulty < 1)
                {
                    currentDifficultySetting = 0;
                }
            }

            
            // After a change the toggle is synced and the mission event raised again, so the
            // description panel redraws its rewards for the new difficulty.
            if (currentDifficultySetting != Singleton<LoadInScenes>.Instance.Difficulty)
            {
                Singleton<LoadInScenes>.Instance.Difficulty = currentDifficultySetting;
                DifficultyToggleGroup.SelectedIndex = currentDifficultySetting;
                EventManager.SetMission(selectedLevel);
            }
        }
    }

    /// <summary>
    /// Re-raising the current mission after the difficulty change lets listeners such as the
    /// description panel refresh for the new setting.
    /// </summary>
    protected void OnDifficultyChanged(int index)
    {
        EventManager.SetDifficulty(index);
        EventManager.SetMission(selectedLevel);
    }

    public void StartMission()
    {
        bool canLoadMission = true;

        Debug.Log("Starting mission!");
        // Missions 29 and up accept only ships with index 7 to 10; any other ship opens the
        // WrongMechMessage menu and nothing loads.
        if(selectedLevel >= 29)
        {
            int shipIndex = Singleton<Account>.Instance.CurrentShipIndex;
            if(shipIndex != 7 && shipIndex != 8 && shipIndex != 9 && shipIndex != 10)
            {
                MenuManager.Instance.OpenMenu("WrongMechMessage", false, true);
                canLoadMission = false;
            }
        }

        if (canLoadMission)
        {
            // A selection above the unlocked count stops here: with 12 unlocked, selectedLevel 13
            // returns without loading.
            if (selectedLevel > LevelManager.Instance.UnlockedLevels)
            {
                Debug.Log("Level to low.");
                return;
            }
            Debug.Log("Trying to load mission.");
            Singleton<Account>.Instance.SaveShipIndex();
            Singleton<LoadInScenes>.Instance.ShowAdvertisement = false;
            Singleton<LoadInScenes>.Instance.StartScenes();
            Singleton<WelbeVel.IAP.IAPManager>.Instance.ShowInterstitialAd();
        }
    }

    protected void SetMission(int index)
    {
        // index is zero-based, while selectedLevel and the mission event use the one-based number,
        // so index 0 is mission 1.
        selectedLevel = index + 1;
        EventManager.SetMission(index + 1);
        // Only unlocked missions are highlighted and refresh the difficulty controls; a locked
        // index still updates selectedLevel and raises the event.
        if (index < currentLevel)
        {
            if (lastButton)
            {
                lastButton.SetState(WelbeVel.UI.State.Active);
            }
            buttons[index].SetState(WelbeVel.UI.State.Selected);
            lastButton = buttons[index];
            SetDifficultyUnlockedUI(index);
        }

        // Missions 1 to 3 hide both higher-difficulty buttons: index 2 gives selectedLevel 3 and
        // hides them, index 3 gives 4 and shows them.
        if (selectedLevel < 4)
        {
            HardButton.gameObject.SetActive(false);
            VeteranButton.gameObject.SetActive(false);
        }
        else
        {
            HardButton.gameObject.SetActive(true);
            VeteranButton.gameObject.SetActive(true);
        }
    }

    private void SetButtonsActive()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetText((i + 1).ToString());
            // The first UnlockedLevels buttons become Active and the rest InActive; with 5
            // unlocked, the buttons labelled 1 to 5 are Active.
            if (i < LevelManager.Instance.UnlockedLevels)
            {
                buttons[i].SetState(WelbeVel.UI.State.Active);
            }
            else
            {
                buttons[i].SetState(WelbeVel.UI.State.InActive);
            }
        }
    }

    private void OnUnlockMissionVideoAd()
    {
        // UnlockedMissionDifficulty is handed to the ad call as its callback.
        Singleton<WelbeVel.IAP.IAPManager>.Instance.ShowRewardedVideoAds(UnlockedMissionDifficulty);
    }

    /// <summary>
    /// Unlocks the stored selection, then redraws the difficulty controls with the matching
    /// zero-based index.
    /// </summary>
    private void UnlockedMissionDifficulty()
    {
        LevelManager.Instance.UnlockedMissionDifficulty(selectedLevel);
        SetDifficultyUnlockedUI(selectedLevel - 1);
    }
}
