/*
 * Loads and unloads the Unity scene sets for campaign missions, special missions, endless mode and
 * the menu. Handlers subscribed in OnEnable either record the chosen campaign, mission and
 * difficulty, or unload the current scenes and queue the next set. Each load path clears
 * asyncOperators, fills it with async scene loads and starts ProcessSceneLoading. That coroutine
 * polls until every queued operation is done, then sets CanStartGame and tells the loading screen
 * it is ready. StartGame then hides the loading screen, raises OnDoneHandler and restores the time
 * scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.LoadingScreen;

/// <summary>
/// A singleton that keeps mission, campaign and difficulty state across scene loads, driven by
/// EventManager events.
/// </summary>
public class LoadInScenes : Singleton<LoadInScenes>
{
    [HideInInspector]
    public int CurrentMission { get; protected set; }
    
    [HideInInspector] public int CurrentSpecialMission { get; protected set; }

    [HideInInspector]
    public int CurrentCampaign { get; protected set; }

    public int CurrentLevel { get => currentLevel; }

    public string selectedCampaign;
    public string selectedMission;
    [HideInInspector]
    public int Difficulty;

    public bool ShowMissionScreen;
    public bool ShowAdvertisement = true;

    /// <summary>
    /// Pending load operations that ProcessSceneLoading polls. Every load path clears this list
    /// before refilling it, so the running coroutines all read the same list.
    /// </summary>
    private List<AsyncOperation> asyncOperators = new List<AsyncOperation>();
    /// <summary>
    /// Reset to false in OnEnable and set to true only when ProcessSceneLoading finishes.
    /// </summary>
    public bool CanStartGame;

    /// <summary>
    /// A value of -1 means nothing has been reported to analytics yet; MissionAnalytics treats this
    /// as the first report.
    /// </summary>
    private int lastPlayedLevel = -1;
    private int lastPlayedCampaign = -1;
    public bool isSpecialMission;
    public bool isDailyMission;
    public int dailyMissionNumber;
    private int currentLevel;

    public static event Action OnDoneHandler;

    protected override void Awake()
    {
        base.Awake();
        // Defaults to mission 1 of campaign 1 until a selection event arrives.
        CurrentMission = 1;
        CurrentCampaign = 1;
    }

    private void OnEnable()
    {
        EventManager.OnSetCampaign += EventManager_SetCampaign;
        EventManager.OnSetDifficulty += EventManager_SetDifficulty;
        EventManager.OnSetMission += EventManager_SetMission;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
        EventManager.OnLoadNextMission += EventManager_LoadNextMission;
        EventManager.OnLoadNextSpecialMission += EventManager_LoadNextSpecialMission;
        EventManager.OnRestartMission += EventManager_RestartMission;
        EventManager.OnLoadMenu += EventManager_LoadMenu;
        EventManager.OnRestartEndless += EventManager_RestartEndless;

        CanStartGame = false;
    }

    private void OnDisable()
    {
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetDifficulty -= EventManager_SetDifficulty;
        EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
        EventManager.OnLoadNextSpecialMission -= EventManager_LoadNextSpecialMission;
        EventManager.OnLoadNextMission -= EventManager_LoadNextMission;
        EventManager.OnRestartMission -= EventManager_RestartMission;
        EventManager.OnLoadMenu -= EventManager_LoadMenu;
        EventManager.OnRestartEndless -= EventManager_RestartEndless;
    }

    private void EventManager_SetCampaign(int item)
    {
        // The incoming value is a zero-based index, so item 0 selects campaign 1.
        CurrentCampaign = item + 1;
    }

    private void EventManager_SetMission(int item)
    {
        // Selecting a regular mission clears both mode flags, so LoadScenes then queues "Mission"
        // + number instead of a special mission scene.
        CurrentMission = item;
        isSpecialMission = false;
        isDailyMission = false;
    }
    private void EventManager_SetSpecialMission(int item)
    {
        CurrentSpecialMission = item;
        isSpecialMission = true;
        isDailyMission = false;
    }

    private void EventManager_SetDifficulty(SharedInt item)
    {
        Debug.Log("Difficulty is now: " + item.Value);
        // Also stored as the Behavior Designer global variable "DifficultyLevel", alongside the
        // plain int copy kept here.
        GlobalVariables.Instance.SetVariable("DifficultyLevel", item);
        Difficulty = item.Value;
    }

    public void StartScenes()
    {
        LoadScenes();
    }

    public void StartScenesSpecial()
    {
        LoadScenesSpecial();
    }

    private void UnloadBaseScenes()
    {
        // Each scene is unloaded only if it is loaded. The unload operations are not added to
        // asyncOperators, so loading does not wait for them.
        if (SceneManager.GetSceneByName("Essentials").isLoaded)
        {
            SceneManager.UnloadSceneAsync("Essentials");
        }
        
        if (SceneManager.GetSceneByName("VictoryAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("VictoryAnimation");
        }

        if (SceneManager.GetSceneByName("DefeatAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("DefeatAnimation");
        }
        
        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        }

        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessFailAnimation");
        }
    }

    private void UnloadMissionScenes(int mission, int campaign, bool forceUnload = false)
    {
        string missionName = "Mission" + mission;
        string specialMissionName = "SpecialMission" + CurrentSpecialMission;
        string campaignName;

        // The mission-number ranges match GetCampaign and GetCampaignName: 28 and below use
        // Level_Scene, 29–35 use CampaignBulge and 36 and up use CampaignBaltics. For example,
        // mission 30 resolves to CampaignBulge.
        if (mission <= 28)
        {
            campaignName = "Level_Scene";
        }
        else if (mission <= 35)
        {
            campaignName = "CampaignBulge";
        }
        else
        {
            campaignName = "CampaignBaltics";
        }
        
        bool campaignSceneLoaded = false;
        bool isLastMission = LevelManager.IsLastLevelOfCampaign(mission, mission);

        if (isSpecialMission)
        {
            // Uses CurrentSpecialMission rather than the mission argument, and unloads without an
            // isLoaded check.
            SceneManager.UnloadSceneAsync(specialMissionName);
        }
        
        if (mission >= 0)
        {
            campaignSceneLoaded = false;
            // This is an assignment inside the condition, so campaignSceneLoaded ends up recording
            // whether the mission scene itself was loaded.
            if (campaignSceneLoaded =  SceneManager.GetSceneByName(missionName).isLoaded)
            {
               SceneManager.UnloadSceneAsync(missionName);
            }
        }

        // The campaign scene is unloaded when forced (menu return), or when the mission scene was
        // not loaded, the mission is the last of its campaign and campaign is non-negative.
        if (forceUnload || (!campaignSceneLoaded && isLastMission && campaign >= 0))
        {
            if (SceneManager.GetSceneByName(campaignName).isLoaded)
            {
                SceneManager.UnloadSceneAsync(campaignName);
            }
        }
    }

    /// <summary>
    /// Also unloads CampaignBulge, so calling this after a Bulge mission removes that campaign
    /// scene too.
    /// </summary>
    private void UnloadEndless()
    {
        if (SceneManager.GetSceneByName("CampaignBulge").isLoaded)
        {
            SceneManager.UnloadSceneAsync("CampaignBulge");
        }

        if (SceneManager.GetSceneByName("Endless").isLoaded)
        {
            SceneManager.UnloadSceneAsync("Endless");
        }
    }

    public void LoadEndless()
    {
        // Kills every running DOTween tween before the scenes are replaced.
        DOTween.KillAll();
        asyncOperators.Clear();
        
        // CampaignBulge loads in Single mode and replaces every open scene; the other four are
        // then added on top of it.
        asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Endless", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// The unloads and reloads all start at once. Only the loads are tracked, so loading completes
    /// without waiting for the old scenes to go.
    /// </summary>
    public void ReloadAnimationScenes()
    {
        asyncOperators.Clear();

        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        }

        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded)
        {
            SceneManager.UnloadSceneAsync("EndlessFailAnimation");
        }

        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());
    }

    void LoadScenes()
    {
        DOTween.KillAll();
        asyncOperators.Clear();

        Debug.Log("Current mission is: " + CurrentMission);
        Debug.Log("Current campaign is: " + CurrentCampaign);

        // The briefing receives the regular mission number here, and the special mission number in
        // LoadScenesSpecial.
        MissionBriefing.SetMissionLevel(CurrentMission);

        //if first mission in campaign
        if (!SceneManager.GetSceneByName(GetCampaignName(CurrentCampaign)).isLoaded)
            asyncOperators.Add(SceneManager.LoadSceneAsync(GetCampaignName(CurrentCampaign), LoadSceneMode.Single));

        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

        // isSpecialMission picks which mission scene joins the campaign scene and the three shared
        // scenes.
        if (!isSpecialMission)
        {
            asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + CurrentMission, LoadSceneMode.Additive));
        }
        else
        {
            asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission, LoadSceneMode.Additive));
        }
       

        // Analytics is reported at queue time, before any scene has finished loading.
        MissionAnalytics(CurrentMission);

        StartCoroutine(ProcessSceneLoading());
    }

    void LoadScenesSpecial()
    {
        
        DOTween.KillAll();
        asyncOperators.Clear();

        Debug.Log("Current special mission is: " + CurrentSpecialMission);

        MissionBriefing.SetMissionLevel(CurrentSpecialMission);

        //if first mission in campaign
        if (!SceneManager.GetSceneByName(GetCampaignName(CurrentCampaign)).isLoaded)
            asyncOperators.Add(SceneManager.LoadSceneAsync(GetCampaignName(CurrentCampaign), LoadSceneMode.Single));

        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

        Debug.Log("SpecialMission" + CurrentSpecialMission);
        
        asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission,
            LoadSceneMode.Additive));
        
        MissionAnalytics(CurrentSpecialMission);

        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Sends an analytics event only when the mission number changes. For example, with mission 5
    /// in campaign 2, the first call sends both a campaign and a mission event. Calling again with
    /// 5 sends nothing. Calling with 6 in the same campaign sends only the mission event.
    /// </summary>
    private void MissionAnalytics(int mission)
    {
        if (lastPlayedLevel == -1)
        {
            lastPlayedLevel = mission;
            lastPlayedCampaign = CurrentCampaign;
            // The event name here is "Campaign " with a trailing space, as in the later campaign
            // event.
            AnalyticsManager.CreateEvent("Campaign ", CurrentCampaign.ToString());
            AnalyticsManager.CreateEvent("Mission", "Mission "+ mission);
            return;
        }

        if (lastPlayedLevel != mission)
        {
            lastPlayedLevel = mission;

            if (lastPlayedCampaign != CurrentCampaign)
            {
                lastPlayedCampaign = CurrentCampaign;
                AnalyticsManager.CreateEvent("Campaign ", CurrentCampaign.ToString());
            }

            AnalyticsManager.CreateEvent("Mission", "Mission "+ mission);
        }
    }

    private void EventManager_LoadNextMission()
    {
        // The current scenes must be unloaded before the counter changes, because
        // UnloadMissionScenes derives the scene names from the current mission number.
        UnloadMissionScenes(CurrentMission, CurrentCampaign);
        UnloadBaseScenes();
        UnloadEndless();
        
        CurrentMission++;
        // The campaign is recomputed from the new mission number. For example, going from mission
        // 28 to 29 moves from campaign 5 to campaign 6.
        CurrentCampaign = GetCampaign(CurrentMission);
        
        LoadScenes(); 
    }

    private void EventManager_LoadNextSpecialMission()
    {
        // The special mission number goes through the same mission-number ranges that
        // UnloadMissionScenes uses to choose a campaign scene.
        UnloadMissionScenes(CurrentSpecialMission, CurrentCampaign);
        UnloadBaseScenes();
        UnloadEndless();

        // CurrentCampaign is left unchanged, so LoadScenesSpecial keeps the same campaign scene.
        CurrentSpecialMission++;

        LoadScenesSpecial();
    }

    /// <summary>
    /// Maps mission numbers to campaigns: 1–3 → 1, 4–10 → 2, 11–17 → 3, 18–24 → 4, 25–28 → 5, 29–35
    /// → 6, and 36 and up → 7. Zero and negative numbers fall into campaign 1.
    /// </summary>
    int GetCampaign(int mission)
    {
        if (mission < 4)
        {
            return 1;
        }
        if (mission < 11)
        {
            return 2;
        }
        if (mission < 18)
        {
            return 3;
        }
        if (mission < 25)
        {
            return 4;
        }
        if (mission < 29)
        {
            return 5;
        }
        if (mission < 36)
        {
            return 6;
        }
        return 7;
    }

    /// <summary>
    /// Every campaign other than 6 and 7, including unknown numbers, shares the Level_Scene scene.
    /// </summary>
    string GetCampaignName(int campaign)
    {
        if (campaign == 6)
        {
            return "CampaignBulge";
        }

        if (campaign == 7)
        {
            return "CampaignBaltics";
        }

        return "Level_Scene";
    }
    
    IEnumerator ProcessSceneLoading()
    {
        // When an ad can be shown, the loading screen's LoadFake path runs instead of the plain
        // loading screen.
        if (Account.Instance.CanShowAd)
        {
            LoadingScreen.Instance.LoadFake(true);
        }
        else
        {
            LoadingScreen.Instance.ShowLoadingScreen();
        }

        while (asyncOperators.Count > 0)
        {
            Debug.Log("scene count :" + asyncOperators.Count);
            // The loop walks backwards so that RemoveAt does not shift elements that have not been
            // checked yet.
            for (int i = asyncOperators.Count - 1; i >= 0; i--)
            {
                if (asyncOperators[i].isDone)
                {
                    asyncOperators.RemoveAt(i);
                }
            }

            // Waits one frame between polls, so the loop never blocks the main thread.
            yield return null;
        }

        Debug.Log("done loading:");

        CanStartGame = true;
        LoadingScreen.Instance.LoadingReady(true);
    }

    public void StartGame()
    {
        LoadingScreen.Instance.HideLoadingScreen();
        // Cleared once the first game starts.
        ShowAdvertisement = false;
        
        if (OnDoneHandler != null)
        {
            OnDoneHandler();
        }

        Time.timeScale = 1f;
        // The delayed call uses unscaled time through SetUpdate(true), so it still fires half a
        // second later even if the time scale has been set to 0. At that point it forces the time
        // scale back to 1.
        DOVirtual.DelayedCall(.5f, () => { Time.timeScale = 1f; }).SetUpdate(true);
    }

    private void EventManager_RestartMission()
    {
        UnloadBaseScenes();
        UnloadEndless();
        // The mission number is not changed, so LoadScenes reloads the same mission and campaign
        // scenes.
        UnloadMissionScenes(CurrentMission, CurrentCampaign);
        LoadScenes();
        Time.timeScale = 1f;
    }

    private void EventManager_RestartEndless()
    {
        UnloadBaseScenes();
        UnloadEndless();
        LoadEndless();
    }

    private void EventManager_LoadMenu()
    {
        UnloadBaseScenes();
        LoadingScreen.Instance.LoadingMenu = true;

        // forceUnload is true so the campaign scene is removed whether or not this was the
        // campaign's last mission.
        UnloadMissionScenes(CurrentMission, CurrentCampaign, true);
        UnloadEndless();
        Time.timeScale = 1f;

        asyncOperators.Clear();
        // With no mode given, GUI loads in Single mode and replaces every scene that is still
        // open.
        asyncOperators.Add(SceneManager.LoadSceneAsync("GUI"));
        StartCoroutine(ProcessSceneLoading());
    }
}
