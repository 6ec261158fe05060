/*
 * Drives the special-mission selection screen, which has numbered mission buttons spread over
 * seven episode pages of a UISwitchMenu, a difficulty toggle group, and completed and locked
 * markers for each difficulty. Start relabels text in the surrounding hierarchy, marks buttons up
 * to the unlocked count as active and opens the page holding the latest unlocked mission. Button
 * clicks and page changes both go through SetSpecialMission. It stores the one-based selectedLevel
 * and publishes it through EventManager. For unlocked missions it also refreshes the difficulty
 * UI, stepping the stored LoadInScenes difficulty down when the chosen one can't be played.
 * StartMission checks selectedLevel against the unlocked count before loading the special scenes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using WelbeVel;
using WelbeVel.UI;
using WelbeVel.IAP;
using WelbeVel.Garage;
using I2.Loc;

using ArabicSupport;
public class CanPlaySpecialMission : MonoBehaviour
{
    /// <summary>
    /// Entry i stands for mission i + 1. The list must hold at least as many entries as there are
    /// unlocked missions, because SetSpecialMission indexes it directly.
    /// </summary>
    public List<ButtonStateGroup> buttons = new List<ButtonStateGroup>();

    /// <summary>
    /// Count of unlocked special missions, read once in Start; a zero-based mission index counts as
    /// unlocked when it is below this value.
    /// </summary>
    int currentSpecialMission;
    public ButtonStateGroup lastButton;
    public UIToggleGroup DifficultyToggleGroup;

    protected UISwitchMenu _switchMenu;

    [Header("UI")]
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
    /// One-based number of the selected mission, set by SetSpecialMission and read by the
    /// difficulty UI, the ad unlock and StartMission.
    /// </summary>
    private int selectedLevel;
    private int selectedCampaign;

    /// <summary>
    /// The UISwitchMenu must sit on this same GameObject, or GetComponent returns null and the
    /// AddListener call throws.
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

    /// <summary>
    /// currentSpecialMission has to be read before SetEpisode, since page and mission selection
    /// both compare against it. SetEpisode gets the zero-based index of the latest unlocked
    /// mission, so with 8 unlocked it receives 7 and opens page 1.
    /// </summary>
    void Start()
    {
        GetAllChildren();
        currentSpecialMission = LevelManager.Instance.UnlockedSpecialMissions;
        SetButtonsActive();
        SetButtonsOnClickEvents();
        SetEpisode(currentSpecialMission - 1);
        DifficultyToggleGroup.SelectedIndex = LoadInScenes.Instance.Difficulty;
    }
    /// <summary>
    /// Searches the whole hierarchy under this object's parent, siblings included, and replaces
    /// label text on objects matched by exact name. Every match needs a Text on itself or a child,
    /// or the assignment throws.
    /// </summary>
    void GetAllChildren()
    {
        Transform[] childs = transform.parent.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i].name == "MISSIONS_BTN (1)")
            {
                childs[i].GetComponentInChildren<Text>().text = ("战斗"); //Gameplay
            }
            else if (childs[i].name == "New (1)")
            {
                childs[i].GetComponentInChildren<Text>().text = ("新"); //New
            }
            else if (childs[i].name == "Unlock difficulty")
            {
                childs[i].GetComponentInChildren<Text>().text = ("解锁难度\n<size=17> 广告 </size> "); //UNLOCK_DIFFICUlTY
            }
            else if (childs[i].name == "Button")
            {
                // Only the word EPISODE is replaced, so the rest of the existing label, such as
                // its number, stays.
                string temp = childs[i].GetComponentInChildren<Text>().text;
                temp = temp.Replace("EPISODE", "剧情");
               
                childs[i].GetComponentInChildren<Text>().text = (temp);
            }
            
        }
    }
    /// <summary>
    /// Deactivates the unlock-by-ad control and the Hard and Veteran buttons, again matched by
    /// exact name anywhere under the parent.
    /// </summary>
    void GetGameModeObjectComponent()
    {
        Transform[] childs = transform.parent.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i].name == "Unlock difficulty")
            {
                Debug.Log("隐藏SpecialMission子对象: " + childs[i].name);
                childs[i].gameObject.SetActive(false);
            }
            if (childs[i].name == "HardBTN")
            {
                Debug.Log("隐藏SpecialMission子对象: " + childs[i].name);
                childs[i].gameObject.SetActive(false);
            }
            if (childs[i].name == "VeteranBTN")
            {
                Debug.Log("隐藏SpecialMission子对象: " + childs[i].name);
                childs[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Maps a zero-based mission index to its page: 0–5 to page 0, 6–9 to page 1, 10–16 to page 2,
    /// 17–23 to page 3, 24–27 to page 4, 28–34 to page 5, and anything higher to page 6. Index 12,
    /// for example, opens page 2 and then selects mission 13.
    /// </summary>
    protected void SetEpisode(int currentSpecialMission)
    {
        if (currentSpecialMission < 6) _switchMenu.SetSelection(0);
        else if (currentSpecialMission < 10) _switchMenu.SetSelection(1);
        else if (currentSpecialMission < 17) _switchMenu.SetSelection(2);
        else if (currentSpecialMission < 24) _switchMenu.SetSelection(3);
        else if (currentSpecialMission < 28) _switchMenu.SetSelection(4);
        else if (currentSpecialMission < 35) _switchMenu.SetSelection(5);
        else _switchMenu.SetSelection(6);

        SetSpecialMission(currentSpecialMission);
    }

    protected void SetButtonsOnClickEvents()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            // A C# for-loop shares one i across all iterations, so without this copy every
            // listener would see buttons.Count.
            int tempInt = i;
            buttons[i].OnClick.AddListener(() =>
            {
                SetSpecialMission(tempInt);

            });
        }
    }

    /// <summary>
    /// Publishes the page as the campaign and shows its one-based number by replacing % in the
    /// localized episode text.
    /// </summary>
    protected void OnMenuChanged(int index)
    {
        RectTransform selectedMenu = _switchMenu.Menus[index];
        EventManager.SetCampain(index); 
        if (EpisodeNumber != null)
        {

            EpisodeNumber.text = ScriptLocalization.Get("Missions Screen/Episode Text").Replace("%", (index + 1).ToString());
        }

        // Selects the latest unlocked mission if it lies on this page, or else the nearest end of
        // the page's range. With 8 unlocked, indexOffset is 7: page 0 clamps it to 5, page 1 keeps
        // 7, and page 2 gives 10. Index 10 is not unlocked, so SetSpecialMission stores it without
        // highlighting a button. A page outside 0–6 selects nothing.
        int indexOffset = currentSpecialMission - 1;

        switch (index)
        {
            case 0:
                SetSpecialMission(Mathf.Clamp(indexOffset, 0, 5));
                break;
            case 1:
                SetSpecialMission(Mathf.Clamp(indexOffset, 6, 9));
                break;
            case 2:
                SetSpecialMission(Mathf.Clamp(indexOffset, 10, 16));
                break;
            case 3:
                SetSpecialMission(Mathf.Clamp(indexOffset, 17, 23));
                break;
            case 4:
                SetSpecialMission(Mathf.Clamp(indexOffset, 24, 27));
                break;
            case 5:
                SetSpecialMission(Mathf.Clamp(indexOffset, 28, 34));
                break;
            case 6:
                SetSpecialMission(Mathf.Clamp(indexOffset, 35, 41));
                break;
        }
    }
    /// <summary>
    /// Takes a zero-based index, while selectedLevel, already set by the caller, is one-based. The
    /// unlocked-difficulty count gates the buttons: a count above 0 enables Hard and above 1
    /// enables Veteran, each only if the mission has that difficulty.
    /// </summary>
    protected void SetDifficultyUnlockedUI(int index)
    {
        if (LevelManager.Instance != null)
        {
            int specialDifficultyUnlocked = LevelManager.Instance.GetSpecialDifficultyUnlocked(index + 1);
            SpecialMissionDataObject specialMissionObject = Database.Instance.GetSpecialMission(selectedLevel);

            // The same flag is reused for Normal, Hard and Veteran in turn. The Hard and Veteran
            // markers also require the mission to have that difficulty.
            bool isSelectedCompleted = LevelManager.IsSpecialMissionCompleted(selectedLevel, SpecialDifficulty.Normal);

            if (NormalCompleted != null)
            {
                NormalCompleted.SetActive(isSelectedCompleted);
            }

            bool isHardAvailable = specialMissionObject.HasDifficulty(SpecialDifficulty.Hard);
            isSelectedCompleted = LevelManager.IsSpecialMissionCompleted(selectedLevel, SpecialDifficulty.Hard);
            if (UnlockMissionVideoAd != null)
            {
                UnlockMissionVideoAd.Interactable = true;
            }

            if (HardCompleted != null)
            {
                HardCompleted.SetActive(isSelectedCompleted && isHardAvailable);
            }

            if (HardButton != null)
            {
                bool isUnlocked = specialDifficultyUnlocked > 0 && isHardAvailable;
                HardButton.Interactable = isUnlocked;
                HardLocked.SetActive(!isUnlocked);
            }

            bool isVeteranAvailable = specialMissionObject.HasDifficulty(SpecialDifficulty.Veteran);
            isSelectedCompleted = LevelManager.IsSpecialMissionCompleted(selectedLevel, SpecialDifficulty.Veteran);

            if (VeteranCompleted != null)
            {
                VeteranCompleted.SetActive(isSelectedCompleted && isVeteranAvailable);
            }

            if (VeteranButton != null)
            {
                bool isUnlocked = specialDifficultyUnlocked > 1 && isVeteranAvailable;
                VeteranButton.Interactable = isUnlocked;
                VeteranLocked.SetActive(!isUnlocked);
            }

            // The stored difficulty steps down when it can't be played here. Veteran falls to
            // Hard, and because the Hard check runs afterwards, an unusable Hard falls on to
            // Normal in the same call. So Veteran on a mission with neither extra difficulty ends
            // at Normal.
            int selectedDifficulty = LoadInScenes.Instance.Difficulty;

            if (selectedDifficulty == SpecialDifficulty.Veteran)
            {
                if (!isVeteranAvailable || specialDifficultyUnlocked < SpecialDifficulty.Veteran)
                {
                    selectedDifficulty = SpecialDifficulty.Hard;
                }
            }

            if (selectedDifficulty == SpecialDifficulty.Hard)
            {
                if (!isHardAvailable || specialDifficultyUnlocked < SpecialDifficulty.Hard)
                {
                    selectedDifficulty = SpecialDifficulty.Normal;
                }
            }

            // The comparison is against the previously stored difficulty.
            if (selectedDifficulty != LoadInScenes.Instance.Difficulty)
            {
                // The new value is written back and shown on the toggle group, and then the
                // selected mission is published again after it.
                LoadInScenes.Instance.Difficulty = selectedDifficulty;
                DifficultyToggleGroup.SelectedIndex = selectedDifficulty;
                EventManager.SetSpecialMission(selectedLevel);
            }
        }

    }
    /// <summary>
    /// Publishes the difficulty before the mission, the same order used when a difficulty is
    /// stepped down.
    /// </summary>
    protected void OnDifficultyChanged(int index)
    {
        EventManager.SetDifficulty(index); // Index = selected difficulity
        EventManager.SetSpecialMission(selectedLevel); //index = selected Level
    }
    /// <summary>
    /// Returns early when the one-based selectedLevel exceeds the unlocked count: with 8 unlocked,
    /// level 8 starts and level 9 returns. Otherwise the ship index is saved and ShowAdvertisement
    /// cleared before the special scenes start, and then an interstitial ad is requested.
    /// </summary>
    public void StartMission()
    {
        bool canPlay = true;
        Debug.Log("Starting mission!");
        Debug.Log("currentt spcial" + LoadInScenes.Instance.CurrentSpecialMission);
        Debug.Log("last spec" + LevelManager.LastSpecialMissionIndex);
        if (canPlay)
        {   
            // stops you from going in lsm
            if (selectedLevel > LevelManager.Instance.UnlockedSpecialMissions)
            {
                Debug.Log("Level to low.");
                return;
            }

            Debug.Log("Trying to load mission.");
            Account.Instance.SaveShipIndex();
            LoadInScenes.Instance.ShowAdvertisement = false;
            LoadInScenes.Instance.StartScenesSpecial();
            IAPManager.Instance.ShowInterstitialAd();
        }
    }
    /// <summary>
    /// Turns a zero-based index into the one-based selectedLevel and publishes it. Only an unlocked
    /// index moves the highlight: the previous button returns to Active, the new one becomes
    /// Selected and the difficulty UI refreshes. After either branch the ad button is made
    /// non-interactable and the Hard and Veteran buttons are hidden.
    /// </summary>
    protected void SetSpecialMission(int index)
    {
        selectedLevel = index + 1;
        Debug.Log("Selected Special Level: " + selectedLevel);
        Debug.Log("lastbutton index" + index);
        EventManager.SetSpecialMission(index + 1);

        if(index < currentSpecialMission)
        {
            if (lastButton) // but only if last button is asigned
            {
                lastButton.SetState(State.Active);
            }
            buttons[index].SetState(State.Selected);
            lastButton = buttons[index];
            SetDifficultyUnlockedUI(index);
        }
        UnlockMissionVideoAd.Interactable = false;
        HardButton.transform.gameObject.SetActive(false);
        VeteranButton.transform.gameObject.SetActive(false);
    }
    /// <summary>
    /// Labels each button with its one-based number and marks those below the unlocked count Active
    /// and the rest InActive; with 8 unlocked, buttons 1–8 are Active.
    /// </summary>
    private void SetButtonsActive()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            
            buttons[i].SetText((i + 1).ToString());
            if (i < LevelManager.Instance.UnlockedSpecialMissions)
            {
                buttons[i].SetState(State.Active);
            }
            else
            {
                buttons[i].SetState(State.InActive);
            }
        }
    }

    private void OnUnlockMissionVideoAd()
    {
        UnlockedMissionDifficulty();
    }

    /// <summary>
    /// Unlocks difficulty for the one-based selectedLevel, then refreshes with selectedLevel - 1
    /// because SetDifficultyUnlockedUI expects a zero-based index.
    /// </summary>
    private void UnlockedMissionDifficulty()
    {
        LevelManager.Instance.UnlockedMissionDifficulty(selectedLevel);
        SetDifficultyUnlockedUI(selectedLevel - 1);
    }
}
