/*
 * Relays mission end outcomes to inspector-wired UnityEvents while enabled: normal and special
 * completion both raise OnVictory, failure raises OnDefeat and abort raises OnAbort. Each handler
 * skips its event when it is null.
 */
using UnityEngine.Events;

public class MissionEndStatusEvent : UnityEngine.MonoBehaviour
{

    public UnityEvent OnVictory;
    public UnityEvent OnDefeat;
    public UnityEvent OnAbort;

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps a disabled object from reacting.
        MissionEvents.OnMissionComplete += Victory;
        MissionEvents.OnSpecialMissionComplete += Victory;
        MissionEvents.OnMissionFail += Fail;
        MissionEvents.OnAbort += Abort;
    }

    private void Abort()
    {
        if (OnAbort != null)
        {
            OnAbort.Invoke();
        }
    }

    private void Fail()
    {
        if (OnDefeat != null)
        {
            OnDefeat.Invoke();
        }
    }
    
    private void Victory()
    {
        if (OnVictory != null)
        {
            OnVictory.Invoke();
        }
    }
    
    private void OnDisable()
    {
        MissionEvents.OnMissionComplete -= Victory;
        MissionEvents.OnSpecialMissionComplete -= Victory;
        MissionEvents.OnMissionFail -= Fail;
        MissionEvents.OnAbort -= Abort;
    }
}
