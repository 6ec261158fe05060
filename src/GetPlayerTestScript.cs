using UnityEngine;

/// <summary>
/// 寻找玩家
/// </summary>
public class GetPlayerTestScript : MonoBehaviour
{
    /// <summary>
    /// The tree must declare a variable named "FollowTarget", or SetVariable has nothing to bind
    /// to.
    /// </summary>
    public BehaviorDesigner.Runtime.BehaviorTree BehaviorTree;

    /// <summary>
    /// 监听事件
    /// </summary>
    private void OnEnable()
    {
        // Added on every enable and removed again in OnDisable.
        EventManager.OnRegisterPlayer += new EventManager.GenericDelegate<Transform>(RegisterPlayer);
    }

    private void OnDisable()
    {
        EventManager.OnRegisterPlayer -= new EventManager.GenericDelegate<Transform>(RegisterPlayer);
    }

    /// <summary>
    /// 托管目标到指定的对象上
    /// </summary>
    private void RegisterPlayer(Transform trans)
    {
        var sharedTransform = new BehaviorDesigner.Runtime.SharedGameObject();
        // The registered transform must have a Player component, or this line throws.
        sharedTransform.Value = trans.GetComponent<Player>().gameObject;
        BehaviorTree.SetVariable("FollowTarget", sharedTransform);
    }
}
