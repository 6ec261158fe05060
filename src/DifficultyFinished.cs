/*
 * Shows the end-of-difficulty result screen when EventManager reports a difficulty as completed,
 * listening only while the component is enabled. Special and daily missions get their own screens.
 * Other runs show the general completion screen plus either a highest-difficulty panel or a
 * higher-difficulty offer. The public load methods return to the menu or the mission screen, or
 * start the next difficulty.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

public class DifficultyFinished : MonoBehaviour
{
    public GameObject GameCompletedScreen;
    public GameObject SpecialCompletedScreen;
    public GameObject DailyCompleteScreen;
    public GameObject HigherDifficultyAvailable;
    public GameObject CompletedHighestDifficulty;
    public Text victoryText;
    SharedInt difficulty;


    public void Start()
    {
    }

    public void OnEnable()
    {
        EventManager.OnDifficultyCompleted += EventManager_OnDifficultyCompleted;
    }

    public void OnDisable()
    {
        EventManager.OnDifficultyCompleted -= EventManager_OnDifficultyCompleted;
    }

    public void LoadMainMenu()
    {
        EventManager.LoadMenu();
    }

    public void LoadNewDifficulty()
    {
        // Difficulty rises by one but never past 2: 1 becomes 2, and 2 stays 2.
        EventManager.SetDifficulty(Mathf.Min(Singleton<LoadInScenes>.Instance.Difficulty + 1, 2));
        EventManager.SetMission(3);
        EventManager.LoadNextMission();
    }

    public void LoadMissions()
    {
        Singleton<LoadInScenes>.Instance.ShowMissionScreen = true;
        EventManager.LoadMenu();
    }

    void EventManager_OnDifficultyCompleted()
    {
        // Special missions are checked before daily ones, and each returns before the general
        // screen is shown.
        if (Singleton<LoadInScenes>.Instance.isSpecialMission)
        {
            SpecialCompletedScreen.SetActive(true);
            return;
        }

        if (Singleton<LoadInScenes>.Instance.isDailyMission)
        {
            DailyCompleteScreen.SetActive(true);
            return;
        }

        GameCompletedScreen.SetActive(true);

        if (Singleton<LoadInScenes>.Instance.Difficulty >= 2)
        {
            CompletedHighestDifficulty.SetActive(true);
        }
        else
        {
            HigherDifficultyAvailable.SetActive(true);
        }
    }

}
