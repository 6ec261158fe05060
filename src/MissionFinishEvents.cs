/*
 * Switches scene objects on and off in two stages when a mission ends: first when a mission,
 * special mission or failure event arrives, and again when an animation-finished method is called.
 * The mission or special mission data captured from the registration events is handed to any
 * MissionFinishUI found on the post-animation objects. The animation-finished methods then raise
 * the shared completion or failure event and ask for the win or fail screen.
 */
using UnityEngine;
using WelbeVel.Utility;

public class MissionFinishEvents : MonoBehaviour
{
    public GameObject[] enableOnMissionComplete;
    public GameObject[] enableOnSpecialMissionComplete;
    public GameObject[] disableOnMissionComplete;
    public GameObject[] disableOnSpecialMissionComplete;
    public GameObject[] enableOnMissionFail;
    public GameObject[] disableOnMissionFail;
    public GameObject[] enableAfterMissionCompleteAnimation;
    public GameObject[] disableAfterMissionCompleteAnimation;
    public GameObject[] enableAfterMissionFailAnimation;
    public GameObject[] disableAfterMissionFailAnimation;

    protected Mission.MissionData _missionData;
    protected SpecialMission.MissionData _specialMissionData;



    /// <summary>
    /// Objects shown on completion start hidden every time this component is enabled, so they only
    /// appear once the completion event fires.
    /// </summary>
    void OnEnable()
    {
        MissionEvents.OnMissionComplete += MissionEvents_OnMissionComplete;
        MissionEvents.OnSpecialMissionComplete += MissionEvents_OnSpecialMissionComplete;
        MissionEvents.OnMissionFail += MissionEvents_OnMissionFail;

        for (int i = 0; i < enableOnMissionComplete.Length; i++)
            enableOnMissionComplete[i].SetActive(false);

        // Registration handlers keep the latest data, and which kind was registered decides which
        // finish screen is shown later.
        MissionEvents.OnRegisterMissionData += GetMissionData;
        MissionEvents.OnRegisterspecialMissionData += GetSpecialMissionData;
    }

    void OnDisable()
    {
        MissionEvents.OnMissionComplete -= MissionEvents_OnMissionComplete;
        MissionEvents.OnSpecialMissionComplete -= MissionEvents_OnSpecialMissionComplete;
        MissionEvents.OnMissionFail -= MissionEvents_OnMissionFail;

        EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
        EventManager.OnMissionFail -= EventManager_OnMissionFail;

        MissionEvents.OnRegisterMissionData -= GetMissionData;
        MissionEvents.OnRegisterspecialMissionData -= GetSpecialMissionData;
    }

    void GetMissionData(Mission.MissionData MissionData)
    {
        _missionData = MissionData;
    }

    void GetSpecialMissionData(SpecialMission.MissionData MissionData)
    {
        _specialMissionData = MissionData;
    }

    /// <summary>
    /// Activates the post-animation objects and passes the finish UI its data before raising the
    /// global completion event and requesting the win screen.
    /// </summary>
    public void MissionCompleteAnimationFinished()
    {
        EventManager_OnMissionComplete();
        EventManager.MissionComplete();
        EventManager.ShowWinScreen();
    }

    /// <summary>
    /// Same order as the completion path: post-animation objects first, then the failure event and
    /// the fail screen.
    /// </summary>
    public void MissionFailAnimationFinished()
    {
        EventManager_OnMissionFail();
        EventManager.MissionFail();
        EventManager.ShowFailScreen();
    }


    void MissionEvents_OnMissionComplete()
    {
        for (int i = 0; i < enableOnMissionComplete.Length; i++)
            enableOnMissionComplete[i].SetActive(true);

        for (int i = 0; i < disableOnMissionComplete.Length; i++)
            disableOnMissionComplete[i].SetActive(false);
    }

    void MissionEvents_OnSpecialMissionComplete()
    {
        for (int i = 0; i < enableOnSpecialMissionComplete.Length; i++)
            enableOnSpecialMissionComplete[i].SetActive(true);

        for (int i = 0; i < disableOnSpecialMissionComplete.Length; i++)
            disableOnSpecialMissionComplete[i].SetActive(false);
    }

    /// <summary>
    /// A failure only touches the failure lists; the post-animation objects wait for
    /// MissionFailAnimationFinished.
    /// </summary>
    void MissionEvents_OnMissionFail()
    {
        for (int i = 0; i < enableOnMissionFail.Length; i++)
            enableOnMissionFail[i].SetActive(true);

        for (int i = 0; i < disableOnMissionFail.Length; i++)
            disableOnMissionFail[i].SetActive(false);
    }

    void EventManager_OnMissionFail()
    {
        for (int i = 0; i < enableAfterMissionFailAnimation.Length; i++)
        {
            enableAfterMissionFailAnimation[i].SetActive(true);
            MissionFinishUI missionFinishUI = enableAfterMissionFailAnimation[i].GetComponent<MissionFinishUI>();
            if (missionFinishUI != null)
            {
                // Regular mission data wins when present; otherwise the special mission data is
                // passed, which is null if neither was registered.
                if (_missionData != null)
                {
                    missionFinishUI.ShowMissionFinishScreen(_missionData);
                }
                else
                {
                    missionFinishUI.ShowSpecialMissionFinishScreen(_specialMissionData);
                }
            }
        }

        for (int i = 0; i < disableAfterMissionFailAnimation.Length; i++)
            disableAfterMissionFailAnimation[i].SetActive(false);
    }

    void EventManager_OnMissionComplete()
    {
        for (int i = 0; i < enableAfterMissionCompleteAnimation.Length; i++)
        {
            // Unlike the failure path, the finish UI is filled in before its object is activated.
            MissionFinishUI missionFinishUI = enableAfterMissionCompleteAnimation[i].GetComponent<MissionFinishUI>();
            if (missionFinishUI != null)
            {
                if (_missionData != null)
                {
                    missionFinishUI.ShowMissionFinishScreen(_missionData);
                }
                else
                {
                    missionFinishUI.ShowSpecialMissionFinishScreen(_specialMissionData);
                }
            }

            enableAfterMissionCompleteAnimation[i].SetActive(true);
        }

        // Runs after the enable loop, so an object listed in both arrays ends up disabled.
        for (int i = 0; i < disableAfterMissionCompleteAnimation.Length; i++)
            disableAfterMissionCompleteAnimation[i].SetActive(false);
    }

}
