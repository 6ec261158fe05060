using System;
using WelbeVel;
using WelbeVel.IAP;

/// <summary>
/// Plays the rewarded videos the screens offer and calls back once one was watched.
/// </summary>
public class VideoAdHandler : Singleton<VideoAdHandler>
{
    public void ShowRewardVideo(Action onWatched)
    {
        IAPManager.Instance.ShowRewardedVideoAds(onWatched);
    }
}
