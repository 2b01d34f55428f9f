// Stand-in for the Google Mobile Ads Unity plugin and its Mediation Test Suite: ads load at once
// from any non-null request, and what the player would see is written with Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    /// <summary>
    /// Like the real banner, it is visible from creation and appears on screen once loaded;
    /// Hide and Show switch that visibility.
    /// </summary>
    public class BannerView
    {
        private readonly string unitId;
        private bool loaded;
        private bool visible = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unitId = adUnitId;
        }

        /// <summary>
        /// True while the banner is on screen: loaded and not hidden.
        /// </summary>
        public bool IsShowing
        {
            get { return loaded && visible; }
        }

        public void LoadAd(AdRequest request)
        {
            if (request == null)
            {
                return;
            }
            SetState(true, visible);
        }

        public void Show()
        {
            SetState(loaded, true);
        }

        public void Hide()
        {
            SetState(loaded, false);
        }

        private void SetState(bool nowLoaded, bool nowVisible)
        {
            bool wasShowing = IsShowing;
            loaded = nowLoaded;
            visible = nowVisible;
            if (IsShowing != wasShowing)
            {
                Debug.Log((IsShowing ? "Banner shown: " : "Banner hidden: ") + unitId);
            }
        }
    }

    public class InterstitialAd
    {
        private readonly string unitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (request == null)
            {
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows a loaded ad, which the player closes on the next frame. An ad that is not loaded shows nothing.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Debug.Log("Interstitial shown: " + unitId);
            loaded = false;
            EngineLoop.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private string unitId;
        private bool loaded;

        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>Set by a test: the player closes the next videos before their end, unrewarded.</summary>
        public bool PlayerCloses;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (request == null)
            {
                return;
            }
            unitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Plays a loaded video to its end. Showing uses the ad up, then the player is rewarded,
        /// unless the player closes it first.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Debug.Log("Rewarded video shown: " + unitId);
            loaded = false;
            if (!PlayerCloses)
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}

namespace GoogleMobileAdsMediationTestSuite.Api
{
    public static class MediationTestSuite
    {
        public static event EventHandler<EventArgs> OnMediationTestSuiteDismissed;

        /// <summary>
        /// Opens the suite, which the player closes at once.
        /// </summary>
        public static void Show(string appId)
        {
            Debug.Log("Mediation test suite opened: " + appId);
            OnMediationTestSuiteDismissed?.Invoke(null, EventArgs.Empty);
        }
    }
}
