using System;

namespace WelbeVel.LoadingScreen
{
    /// <summary>
    /// The ad component beside the loading screen: it reports when its ad closes or fails.
    /// </summary>
    public interface IShowAd
    {
        event Action OnCloseCallBack;
        event Action OnFailCallBack;
        void ClearCloseCallBack();
        void ClearFailCallBack();
    }
}
