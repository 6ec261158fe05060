/*
 * Raises the inspector-wired OnStart event whenever a mission begins, listening only while the
 * component is enabled.
 */
using UnityEngine.Events;

public class MissionStatusEvent : UnityEngine.MonoBehaviour
{

    public UnityEvent OnStart;

    private void Begin()
    {
        if (OnStart != null)
        {
            OnStart.Invoke();
        }
    }

    private void OnEnable()
    {
        MissionEvents.OnMissionBegin += Begin;
    }

    
    private void OnDisable()
    {
        MissionEvents.OnMissionBegin -= Begin;
    }
}
