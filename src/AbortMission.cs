/*
 * Abort button handler: signals a mission abort, then returns to the menu.
 */
using UnityEngine;

public class AbortMission : MonoBehaviour
{
    public void OnAbortButton()
    {
        MissionEvents.AbortMission();

        EventManager.LoadMenu();
    }
}
