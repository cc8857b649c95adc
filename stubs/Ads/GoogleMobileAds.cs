// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api; the ad network is not rebuilt): no ad ever loads here, so loading reports a failure.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("AdMob stand-in: initialised " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public abstract class FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
            Debug.Log("AdMob stand-in: no ad to show");
        }

        protected void Load(string adUnitId)
        {
            Debug.Log("AdMob stand-in: no ad for " + adUnitId);
            // Loading always fails here, and the failure is raised at once inside the load call,
            // whereas the real SDK fetches an ad over the network and later raises OnAdLoaded or
            // OnAdFailedToLoad.
            if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        private readonly string _adUnitId;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(_adUnitId);
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId);
        }
    }
}
