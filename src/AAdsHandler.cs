/*
 * Defines the common contract for a rewarded video, interstitial and banner ad handler, and
 * reports ad outcomes through public string callbacks that subclasses raise from their ad events.
 * Awake keeps one instance per process, exposes it through the static Instance and keeps it across
 * scene loads. Subclasses supply Init, which runs once on the instance that survives. The audio
 * hooks are empty, so a subclass overrides them to react when ad playback starts or stops.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AAdsHandler : MonoBehaviour
{
    [SerializeField]
    protected bool shouldPreloadRewardedVideo;

    /// <summary>
    /// These are public fields, so a subscriber can overwrite a handler another has set. The string
    /// carries whatever the subclass passes, such as an error message or an event-args description.
    /// </summary>
    public Action<string> OnRewardedVideoAdAvailable;
    public Action<string> OnRewardedVideoAdShow;
    public Action<string> OnRewardedVideoAdHide;
    public Action<string> OnRewardedVideoAdShowFailed;
    public Action<string> OnRewardedVideoAdFetchFailed;
    public Action<string> OnRewardedVideoAdResultComplete;
    public Action<string> OnRewardedVideoAdResultIncomplete;
    public Action<string> OnInterstitialAdAvailable;
    public Action<string> OnInterstitialAdShow;
    public Action<string> OnInterstitialAdHide;
    public Action<string> OnInterstitialAdShowFailed;
    public Action<string> OnInterstitialAdFetchFailed;
    public Action<string> OnBannerAdLoaded;
    public Action<string> OnBannerAdError;
    public Action<string> OnBannerAdLeaveApplication;

    public enum BannerPosition { Top, Bottom };

    [SerializeField]
    protected BannerPosition bannerPosition;

    /// <summary>
    /// A single static slot shared by every subclass, so only one handler of any concrete type can
    /// be live at a time.
    /// </summary>
    protected static AAdsHandler _instance;

    /// <summary>
    /// Null until the first handler's Awake runs.
    /// </summary>
    public static AAdsHandler Instance
    {
        get { return _instance; }
    }

    public abstract void PreloadRewardedVideoAd();

    public abstract void PreloadRewardedVideoAd(string tag);

    public abstract void ShowRewardedVideoAds();

    public abstract void ShowRewardedVideoAds(string tag);

    public abstract bool IsRewardedVideoAvailable();

    public abstract bool IsRewardedVideoAvailable(string tag);

    public abstract void PreloadInterstitialAd();

    public abstract void PreloadInterstitialAd(string tag);

    public abstract void ShowInterstitialAd();

    public abstract void ShowInterstitialAd(string tag);

    public abstract bool IsInterstitialAvailable();

    public abstract bool IsInterstitialAvailable(string tag);

    public abstract void ShowBannerAd(BannerPosition position, string tag = null);

    public abstract void ShowBannerAd();

    public abstract void HideBannerAd();

    public abstract void DestroyBannerAd();

    protected abstract void Init();

    protected virtual void Awake()
    {
        // The first handler to wake claims the slot and is initialised; any later one removes
        // itself, so Init never runs twice.
        if (Instance == null)
        {
            Debug.Log("初始化AAdsHandler::Awake");
            _instance = this;
            Init();
            // Applied to a component, this keeps its whole GameObject alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys the entire duplicate GameObject, not just this component, so other
            // components on it go too.
            Destroy(gameObject);
        }
    }

    protected virtual void OnAdAudioStarted()
    {
    }

    protected virtual void OnAdAudioFinished()
    {
    }

    protected virtual void Start()
    {
    }

    protected void SafelyCall(Action<string> callback, string arg)
    {
    }

    protected void CallWithDelay(Action callback)
    {
    }

    /// <summary>
    /// Uses real time, so the one-second wait still ends when Time.timeScale is 0, for example
    /// while the game is paused under an ad.
    /// </summary>
    IEnumerator CallWithOneSecondDelay(Action callback)
    {
        yield return new WaitForSecondsRealtime(1f);

        // A null callback is skipped rather than invoked.
        if (callback != null)
        {
            callback();
        }
    }
}
