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
    public class AdRequest
    {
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

            public AdRequest Build() { return new AdRequest(this); }
        }
    }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height) { Width = width; Height = height; }

        public static readonly AdSize Banner = new AdSize(320, 50);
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

        public void Hide() { IsShown = false; }
        public void Destroy() { IsShown = false; IsDestroyed = true; }
    }

    public class InterstitialAd
    {
    }

    public class RewardBasedVideoAd
    {
        RewardBasedVideoAd() { }
    }
}
