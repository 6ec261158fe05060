/*
 * Opens the win or fail screen object when EventManager raises the matching event. It listens only
 * while this component is enabled.
 */
using UnityEngine;

public class MissionEndScreenHandler : MonoBehaviour
{

    public GameObject WinScreen;
    public GameObject FailScreen;

	private void OnEnable ()
    {
        // Each handler added here is removed in OnDisable, so enabling again does not stack
        // duplicate handlers.
        EventManager.OnShowWinScreen += EventManager_OnShowWinScreen;
        EventManager.OnShowFailScreen += EventManager_OnShowFailScreen;
	}

    //获取所有的子物体，遍历子物体，如果子物体上有Text组件，显示Text内容
    void GetAllChildren()
    {
        // The result includes FailScreen's own transform and, with the default argument, skips
        // inactive children.
        Transform[] transs = FailScreen.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transs.Length; i++)
        {
            if (transs[i].GetComponent<UnityEngine.UI.Text>() != null)
            {
                Debug.Log("名称:" + transs[i].name + "_内容:" + transs[i].GetComponent<UnityEngine.UI.Text>().text);
            }
            else
            {
                Debug.Log("组件名称:" + transs[i].name);
            }
        }
    }

    void OnDisable()
    {
        EventManager.OnShowWinScreen -= EventManager_OnShowWinScreen;
        EventManager.OnShowFailScreen -= EventManager_OnShowFailScreen;
    }

    private void EventManager_OnShowWinScreen()
    {
        // Only activates the screen; nothing here hides the other screen.
        WinScreen.SetActive(true);
    }

    private void EventManager_OnShowFailScreen()
    {
        FailScreen.SetActive(true);
    }
}
