// Stand-in for the Google Mobile Ads Unity plug-in (old v3 API): the types the game uses that
// src/GoogleMobileAds (Reward, AdFailedToLoadEventArgs) does not already define.
//
// InterstitialAd and RewardBasedVideoAd are only declared: AdMobHandler keeps fields of them and
// never makes one. A BannerView (the loading screen's ChiefMediationHandler asks for one) loads at
// once, raises OnAdLoaded and counts as shown until hidden or destroyed. No ad plays here: the
// rewarded video goes through AdMobHandler's Android bridge, which the engine stand-in only logs,
// and IAPManager pays the reward right after the show.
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
