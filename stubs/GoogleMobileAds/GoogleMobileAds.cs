// Stand-in for the Google Mobile Ads Unity plug-in (old v3 API: RewardBasedVideoAd, InterstitialAd,
// BannerView): the types the game uses that src/GoogleMobileAds does not already define.
//
// Behaviour: an ad loads at once (LoadAd raises OnAdLoaded before it returns); showing an
// interstitial raises OnAdOpening then OnAdClosed; showing a rewarded video raises OnAdOpening,
// OnAdStarted, OnAdRewarded, OnAdCompleted and OnAdClosed, i.e. it is watched to the end and
// closed. Showing uses up the loaded ad (IsLoaded turns false until the next LoadAd). Each show is
// logged (Debug.Log).
//
// Reward and AdFailedToLoadEventArgs live in the game's own src/GoogleMobileAds, which this stub
// project cannot reference, so the events that carry them in the real plug-in (OnAdRewarded,
// OnAdFailedToLoad, OnAdLeavingApplication) are EventHandler<EventArgs> here. OnAdRewarded's
// argument is nevertheless a GoogleMobileAds.Api.Reward (Type "Reward", Amount 1) when the game's
// assembly is loaded, found by name, so a handler may cast it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("GoogleMobileAds: initialised (" + appId + ")"); }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; private set; }
        public HashSet<string> Keywords { get; private set; }
        public Dictionary<string, string> Extras { get; private set; }

        AdRequest(Builder b)
        {
            TestDevices = new List<string>(b.testDevices);
            Keywords = new HashSet<string>(b.keywords);
            Extras = new Dictionary<string, string>(b.extras);
        }

        public class Builder
        {
            internal readonly List<string> testDevices = new List<string>();
            internal readonly HashSet<string> keywords = new HashSet<string>();
            internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public Builder AddKeyword(string keyword) { keywords.Add(keyword); return this; }
            public Builder AddExtra(string key, string value) { extras[key] = value; return this; }
            public AdRequest Build() { return new AdRequest(this); }
        }
    }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsSmartBanner { get; private set; }

        public AdSize(int width, int height) { Width = width; Height = height; }
        AdSize(bool smart) : this(0, 0) { IsSmartBanner = smart; }

        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(true);
    }

    /// <summary>Where a banner sits.</summary>
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class BannerView
    {
        public string AdUnitId { get; private set; }
        public AdSize AdSize { get; private set; }
        public AdPosition Position { get; private set; }
        /// <summary>Whether the banner is on screen (stand-in state).</summary>
        public bool IsShown { get; private set; }
        public bool IsDestroyed { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;       // AdFailedToLoadEventArgs in the plug-in
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            AdSize = adSize;
            Position = position;
        }

        /// <summary>Loads at once and shows the banner, as the plug-in does after a load.</summary>
        public void LoadAd(AdRequest request)
        {
            if (IsDestroyed) return;
            IsShown = true;
            var h = OnAdLoaded;
            if (h != null) h(this, EventArgs.Empty);
        }

        public void Show() { if (!IsDestroyed) IsShown = true; }
        public void Hide() { IsShown = false; }
        public void Destroy() { IsShown = false; IsDestroyed = true; }
    }

    public class InterstitialAd
    {
        public string AdUnitId { get; private set; }
        bool _loaded;
        bool _destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;       // AdFailedToLoadEventArgs in the plug-in
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed) return;
            _loaded = true;
            Raise(OnAdLoaded);
        }

        public bool IsLoaded() { return _loaded && !_destroyed; }

        /// <summary>Shows the loaded ad: opened, then closed at once.</summary>
        public void Show()
        {
            if (!IsLoaded()) return;
            _loaded = false;
            Debug.Log("GoogleMobileAds: interstitial shown (" + AdUnitId + ")");
            Raise(OnAdOpening);
            Raise(OnAdClosed);
        }

        public void Destroy() { _destroyed = true; _loaded = false; }

        void Raise(EventHandler<EventArgs> h) { if (h != null) h(this, EventArgs.Empty); }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd s_instance;
        bool _loaded;
        string _adUnitId;

        public static RewardBasedVideoAd Instance
        {
            get { if (s_instance == null) s_instance = new RewardBasedVideoAd(); return s_instance; }
        }

        RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;       // AdFailedToLoadEventArgs in the plug-in
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdRewarded;           // Reward in the plug-in (see top of file)
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            _adUnitId = adUnitId;
            _loaded = true;
            Raise(OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded() { return _loaded; }

        /// <summary>Shows the loaded video: it is watched to the end (rewarded) and closed.</summary>
        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("GoogleMobileAds: rewarded video shown and watched (" + _adUnitId + ")");
            Raise(OnAdOpening, EventArgs.Empty);
            Raise(OnAdStarted, EventArgs.Empty);
            Raise(OnAdRewarded, MakeReward());
            Raise(OnAdCompleted, EventArgs.Empty);
            Raise(OnAdClosed, EventArgs.Empty);
        }

        public string MediationAdapterClassName() { return null; }

        void Raise(EventHandler<EventArgs> h, EventArgs e) { if (h != null) h(this, e); }

        // The game's GoogleMobileAds.Api.Reward (Type "Reward", Amount 1) when it is loaded, else EventArgs.Empty.
        static EventArgs MakeReward()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType("GoogleMobileAds.Api.Reward", false);
                if (t == null || !typeof(EventArgs).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) continue;
                var r = (EventArgs)Activator.CreateInstance(t);
                var type = t.GetProperty("Type");
                if (type != null && type.CanWrite) type.SetValue(r, "Reward");
                var amount = t.GetProperty("Amount");
                if (amount != null && amount.CanWrite && amount.PropertyType == typeof(double)) amount.SetValue(r, 1.0);
                return r;
            }
            return EventArgs.Empty;
        }
    }
}
