// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): banners, interstitials and the rewarded video, with no ad
// network. As with the real service, answers come on a later frame: a load succeeds LoadSeconds later and raises its
// loaded event; Show raises opening at once, and when the ad has played (ShowSeconds later) rewarded (rewarded video)
// and closed; the ad is used up. Times are real time, so a paused game does not stop them. Events are plain
// events: a handler added twice runs twice.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Starts an ad session. A new game in the same process gets a new rewarded-video singleton, so
        /// handlers left on the last game's one do not run.</summary>
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.instance = null;
            AdService.Clear();
            Debug.Log("ads: initialized " + appId);
        }
    }

    /// <summary>The service's side: what it answers later, run by the player loop on a later frame.</summary>
    internal class AdService : MonoBehaviour
    {
        public const float LoadSeconds = 0.5f, ShowSeconds = 1f;
        static AdService runner;
        readonly List<(float due, Action action)> pending = new List<(float, Action)>();

        public static void Later(float seconds, Action action)
        {
            if (!runner) runner = new GameObject("ad service").AddComponent<AdService>();
            runner.pending.Add((Time.realtimeSinceStartup + seconds, action));
        }

        public static void Clear() { if (runner) runner.pending.Clear(); }

        void Update()
        {
            foreach (var p in pending.ToArray())
                if (p.due <= Time.realtimeSinceStartup && pending.Remove(p)) Engine.Guard(() => { p.action(); return null; });
        }
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public readonly int Width, Height;
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public enum AdPosition { Top, Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.size = size; this.position = position; }
        public void LoadAd(AdRequest request) { Debug.Log("ad: banner " + size.Width + "x" + size.Height + " shown at " + position + " (" + adUnitId + ")"); }
        public void Destroy() { Debug.Log("ad: banner removed (" + adUnitId + ")"); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "destroyed" });
                return;
            }
            AdService.Later(AdService.LoadSeconds, () =>
            {
                if (destroyed) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("ad: interstitial shown (" + adUnitId + ")");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdService.Later(AdService.ShowSeconds, () =>
            {
                Debug.Log("ad: interstitial closed (" + adUnitId + ")");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() { loaded = false; destroyed = true; }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { if (instance == null) instance = new RewardBasedVideoAd(); return instance; } }

        bool loaded;
        string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            AdService.Later(AdService.LoadSeconds, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("ad: rewarded video shown (" + adUnitId + ")");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdService.Later(AdService.ShowSeconds, () =>
            {
                Debug.Log("ad: rewarded video watched (" + adUnitId + ")");
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
