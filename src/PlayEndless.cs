/*
 * Makes its button start endless mode and, on wake, rearranges the sibling menu entries under the
 * same parent: the ENDLESS entry is hidden, Special Missions moves into its place, Daily Missions
 * moves into the Special Missions spot, and the titles are replaced with Chinese text.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Analytics;
using WelbeVel.UI;

[RequireComponent(typeof(UIButton))]
public class PlayEndless : MonoBehaviour
{
    protected UIButton UIButton;
    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();
        UIButton.onClick.AddListener(OnClick);
        
        GetParentBnObj();
    }

    //获取父物体下所有子对象
    void GetAllChildren()
    {
        //父对象下所有子对象
        Transform[] childs = transform.parent.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; i++)
        {
            //如果获取到组件
            if (childs[i].GetComponent<Text>() != null)
            {
                Debug.Log("名称:" + childs[i].name + "_内容:" + childs[i].GetComponent<Text>().text);
            }
            //否则输出子对象名
            else
            {
                Debug.Log("组件名称:" + childs[i].name);
            }
        }
    }

    //获取父物体下指定关联对象名称
    void GetParentBnObj()
    {
        Vector3 endlessPosition = new Vector3(0,0,0);
        Vector3 specialMissionsPosition = new Vector3(0,0,0);
        // The list includes the parent itself and is in depth-first order; positions are carried
        // along correctly only when ENDLESS is visited before Special Missions, and Special
        // Missions before Daily Missions, otherwise the moved entry goes to the world origin.
        Transform[] childs = transform.parent.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; i++)
        {
          
            if (childs[i].name== "ENDLESS")
             {
                
                 endlessPosition = childs[i].position;
                 childs[i].gameObject.SetActive(false);//把背景的防空赞 隐藏
             }  
                if (childs[i].name== "Special Missions")
             {
                 // Both Title and SubText children must exist with Text components, or this line
                 // throws.
                 childs[i].Find("Title").GetComponent<Text>().text="特殊任务";
                 childs[i].Find("SubText").GetComponent<Text>().text="在这些特殊任务中\n磨练你的技能";
                 specialMissionsPosition = childs[i].position;
                 childs[i].position = endlessPosition;
             }   
                if (childs[i].name== "Daily Missions") 
            {

                 childs[i].Find("Title").GetComponent<Text>().text="每日任务";
                 childs[i].Find("SubText").GetComponent<Text>().text="每天完成这些\n奖励任务";   
                 childs[i].position = specialMissionsPosition;
            }   

         if (childs[i].name== "New") 
            {
                childs[i].GetComponentInChildren<Text>().text="新";
            }
         
       
        }
    }



    /// <summary>
    /// Records a game-mode analytics event before asking the scene loader to load endless mode.
    /// </summary>
    protected virtual void OnClick()
    {

        Debug.Log("点击");

        AnalyticsManager.CreateEvent("GameModes", "Endless");
        Singleton<LoadInScenes>.Instance.LoadEndless();
    }
}
