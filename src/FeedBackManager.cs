using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

/// <summary>
/// Spawns the flying currency icons: the amount is split over the icons, which leave the start
/// position one after another, fly to the cash or gold counter and pay their part on arrival.
/// </summary>
public class FeedBackManager : Singleton<FeedBackManager>
{
    public FeedBackObject Prefab;
    public Transform CashTarget;
    public Transform GoldTarget;

    private readonly List<FeedBackObject> _spawned = new List<FeedBackObject>();

    public static void spawnFeedback(FeedBackInfo info)
    {
        Instance.StartCoroutine(Instance.Deploy(info));
    }

    private IEnumerator Deploy(FeedBackInfo info)
    {
        // One icon a unit, at most LimitAmount when limited; the first icon also carries the
        // remainder, so together they pay the whole amount.
        ulong count = info.Amount;
        if (info.LimitFeedback && count > (ulong)info.LimitAmount)
        {
            count = (ulong)info.LimitAmount;
        }
        Transform target = info.Type == FeedBackInfo.FeedBackType.Cash ? CashTarget : GoldTarget;
        for (ulong i = 0; i < count; i++)
        {
            FeedBackObject icon = Spawn();
            icon.transform.position = info.StartPosition + new Vector3(Random.Range(-info.Spread, info.Spread), Random.Range(-info.Spread, info.Spread), 0f);
            ulong amount = info.Amount / count + (i == 0 ? info.Amount % count : 0);
            int curveOffsetX = info.CurveLeft ? info.CurveOffsetX : -info.CurveOffsetX;
            icon.init(target.position, info.Type, info.Speed, amount, curveOffsetX, info.CurveOffsetY);
            yield return new WaitForSeconds(info.TimeBetweenDeploy);
        }
    }

    private FeedBackObject Spawn()
    {
        // A landed icon is back in the pool (inactive, see PoolableItem.Ready) and flies again.
        FeedBackObject icon = _spawned.Find(x => x != null && !x.gameObject.activeSelf);
        if (icon == null)
        {
            icon = Instantiate(Prefab, transform);
            _spawned.Add(icon);
        }
        icon.gameObject.SetActive(true);
        return icon;
    }
}
