/*
 * Implements the ad handler on Android by calling methods on the current Unity activity through
 * JNI for rewarded video, both interstitial variants and the banner; the remaining overrides do
 * nothing or report that no ad is available. The private handlers match the Google Mobile Ads
 * event signatures and turn each ad event into the matching base-class callback through
 * SafelyCall, some of them deferred with CallWithDelay. The rewarded flow shares one flag between
 * the reward handler and the hidden handler, which decides whether closing the ad counts as
 * complete or incomplete.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdMobHandler : AAdsHandler
{
    [Header("Android")]
    [SerializeField]
    private string _adMobAppIdAndroid = "YOUR_ADMOB_ANDROID_APP_ID";

    [SerializeField]
    private string _adMobRewardedAdIdAndroid = "YOUR_ADMOB_ANDROID_REWARDED_AD_UNIT_ID";

    [SerializeField]
    private string _adMobInterstitialAdIdAndroid = "YOUR_ADMOB_ANDROID_INTERSTITIAL_AD_UNIT_ID";

    [SerializeField]
    private string _adMobBannerAdIdAndroid = "YOUR_ADMOB_ANDROID_BANNER_AD_UNIT_ID";

    [Header("iOS")]
    [SerializeField]
    private string _adMobAppIdIos = "YOUR_ADMOB_IOS_APP_ID";

    [SerializeField]
    private string _adMobRewardedAdIdIos = "YOUR_ADMOB_IOS_REWARDED_AD_UNIT_ID";

    [SerializeField]
    private string _adMobInterstitialAdIdIos = "YOUR_ADMOB_IOS_INTERSTITIAL_AD_UNIT_ID";

    [SerializeField]
    private string _adMobBannerAdIdIos = "YOUR_ADMOB_IOS_BANNER_AD_UNIT_ID";

    private string _adMobAppId;
    private string _adMobRewardedAdId;
    private string _adMobInterstitialAdId;
    private string _adMobBannerAdId;
    private RewardBasedVideoAd _rewardBasedVideoAd;
    private InterstitialAd _interstitialAd;
    private BannerView _bannerAd;
    /// <summary>
    /// Read and cleared by the rewarded hidden handler to pick the complete or incomplete
    /// callbacks.
    /// </summary>
    private bool _wasRewardedVideoSuccessfullyWatched;


    public override void PreloadRewardedVideoAd()
    {
    }

    public override void PreloadRewardedVideoAd(string tag)
    {
    }

    /// <summary>
    /// Gets the running activity from Unity's Android player class and calls its showRewardedAd
    /// method with no arguments; the using declarations release both JNI references when the method
    /// returns.
    /// </summary>
    public override void ShowRewardedVideoAds()
    {
        using AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showRewardedAd");
    }

    public override void ShowRewardedVideoAds(string tag)
    {
    }

    /// <summary>
    /// Always false, whatever the tag.
    /// </summary>
    public override bool IsRewardedVideoAvailable()
    {
        return false;
    }

    public override bool IsRewardedVideoAvailable(string tag)
    {
        return false;
    }

    public override void PreloadInterstitialAd()
    {
        
    }

    public override void PreloadInterstitialAd(string tag)
    {
    }

    /// <summary>
    /// The tagless overload calls showInterstitialAd on the activity.
    /// </summary>
    public override void ShowInterstitialAd()
    {
        using AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showInterstitialAd");
        Debug.Log("执行到 AdMobHandler::ShowInterstitialAd");
    }

    /// <summary>
    /// The tag itself is never sent; any tagged call reaches the separate showInterstitialAd1
    /// method on the activity.
    /// </summary>
    public override void ShowInterstitialAd(string tag)
    {
        using AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showInterstitialAd1");
        Debug.Log("执行到 AdMobHandler::ShowInterstitialAd1");
    }

    public override bool IsInterstitialAvailable()
    {
        return false;
    }

    public override bool IsInterstitialAvailable(string tag)
    {
        return false;
    }

    public override void ShowBannerAd(BannerPosition position, string tag = null)
    {
    }

    /// <summary>
    /// Calls showBanner on the activity without a position; the serialized bannerPosition is not
    /// passed.
    /// </summary>
    public override void ShowBannerAd()
    {
        using AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showBanner");
    }

    public override void HideBannerAd()
    {
    }

    public override void DestroyBannerAd()
    {
    }

    protected override void Init()
    {

    }

    private void InitRewardedVideoAd()
    {
    }

    private void InitInterstitialAd()
    {
    }

    private void InitBannerAd()
    {
    }

    private void RequestBannerAd()
    {
    }

    private AdPosition ConvertBannerPositionToAdPosition(BannerPosition position)
    {
        return default(AdPosition);
    }

    private void OnRewardedVideoSuccessfullyWatched()
    {
    }

    /// <summary>
    /// Passes the failure Message. The other failure handlers pass args.ToString(), which this args
    /// class does not override, so they send the type name
    /// "GoogleMobileAds.Api.AdFailedToLoadEventArgs".
    /// </summary>
    void OnRewardedVideoAdLoadFailedHandler(object sender, AdFailedToLoadEventArgs args)
    {
        SafelyCall(OnRewardedVideoAdFetchFailed, args.Message);
    }

    void OnRewardedVideoAdShownHandler(object sender, EventArgs args)
    {
        OnAdAudioStarted();
    }

    /// <summary>
    /// The show callback is handed to CallWithDelay rather than raised at once.
    /// </summary>
    void OnRewardedVideoAdShownPartOne(object sender, EventArgs args)
    {
        CallWithDelay(() => SafelyCall(OnRewardedVideoAdShow, args.ToString()));
    }

    /// <summary>
    /// The audio hook fires at once, and all the hide and result callbacks go through
    /// CallWithDelay. Hide comes first. A watched ad then yields Complete and clears the flag, so
    /// the next ad starts unwatched. Otherwise both Incomplete and ShowFailed fire.
    /// </summary>
    void OnRewardedVideoAdHiddenHandler(object sender, EventArgs args)
    {
        OnAdAudioFinished();
        CallWithDelay(() =>
        {
            SafelyCall(OnRewardedVideoAdHide, args.ToString());

            if (_wasRewardedVideoSuccessfullyWatched)
            {
                _wasRewardedVideoSuccessfullyWatched = false;
                SafelyCall(OnRewardedVideoAdResultComplete, args.ToString());
            }
            else
            {
                SafelyCall(OnRewardedVideoAdResultIncomplete, args.ToString());
                SafelyCall(OnRewardedVideoAdShowFailed, args.ToString());
            }
        });
    }

    void OnRewardedVideoAdLoadedHandler(object sender, EventArgs args)
    {
        SafelyCall(OnRewardedVideoAdAvailable, args.ToString());
    }

    /// <summary>
    /// The Reward's type and amount are ignored; only the fact that a reward arrived is forwarded.
    /// </summary>
    void OnRewardedVideoAdSuccessfullyWatchedHandler(object sender, Reward args)
    {
        OnRewardedVideoSuccessfullyWatched();
    }

    /// <summary>
    /// Like the rewarded case, audio finishes immediately while the Hide callback goes through
    /// CallWithDelay.
    /// </summary>
    void OnInterstitialAdHiddenHandler(object sender, EventArgs args)
    {
        OnAdAudioFinished();
        CallWithDelay(() => SafelyCall(OnInterstitialAdHide, args.ToString()));
    }

    void OnInterstitialAdLoadFailedHandler(object sender, AdFailedToLoadEventArgs args)
    {
        SafelyCall(OnInterstitialAdFetchFailed, args.ToString());
    }

    void OnInterstitialAdAvailableHandler(object sender, EventArgs args)
    {
        SafelyCall(OnInterstitialAdAvailable, args.ToString());
    }

    /// <summary>
    /// Unlike the rewarded show, the interstitial show callback fires immediately, right after the
    /// audio-start hook.
    /// </summary>
    void OnInterstitialAdShownHandler(object sender, EventArgs args)
    {
        OnAdAudioStarted();
        SafelyCall(OnInterstitialAdShow, args.ToString());
    }

    /// <summary>
    /// Subscribers hear about the load, and then the banner is hidden straight away, so a freshly
    /// loaded banner stays hidden until something shows it.
    /// </summary>
    void OnBannerAdLoadedHandler(object sender, EventArgs args)
    {
        SafelyCall(OnBannerAdLoaded, args.ToString());
        _bannerAd.Hide();
    }

    void OnBannerAdFailedToLoadHandler(object sender, AdFailedToLoadEventArgs args)
    {
        SafelyCall(OnBannerAdError, args.ToString());
    }

    /// <summary>
    /// Takes the failed-load args type, so it only binds to an event that supplies that type.
    /// </summary>
    void OnBannerAdLeavingApplicationHandler(object sender, AdFailedToLoadEventArgs args)
    {
        SafelyCall(OnBannerAdLeaveApplication, args.ToString());
    }
}
