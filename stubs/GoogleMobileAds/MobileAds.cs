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
        public static void Initialize(string appId) { Debug.Log("ads: initialized " + appId); }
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

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.size = size; this.position = position; }
        public void LoadAd(AdRequest request) { Debug.Log("ad: banner " + size.Width + "x" + size.Height + " shown at " + position + " (" + adUnitId + ")"); }
        public void Destroy() { Debug.Log("ad: banner removed (" + adUnitId + ")"); }
    }

    /// <summary>What the interstitial and the rewarded video share: a load answered later, and Show once loaded.</summary>
    public abstract class Ad
    {
        protected string adUnitId;
        protected bool destroyed;
        bool loaded;
        readonly string kind;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;

        protected Ad(string kind) { this.kind = kind; }

        protected void Load()
        {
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
            Debug.Log("ad: " + kind + " shown (" + adUnitId + ")");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdService.Later(AdService.ShowSeconds, () =>
            {
                Played();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>The ad has played to its end, just before it closes.</summary>
        protected abstract void Played();
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) : base("interstitial") { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "destroyed" });
            else Load();
        }

        protected override void Played() { Debug.Log("ad: interstitial closed (" + adUnitId + ")"); }

        public void Destroy() { destroyed = true; }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { if (instance == null) instance = new RewardBasedVideoAd(); return instance; } }

        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() : base("rewarded video") { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        protected override void Played()
        {
            Debug.Log("ad: rewarded video watched (" + adUnitId + ")");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
