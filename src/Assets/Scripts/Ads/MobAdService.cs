/*
 * Adapts the Google Mobile Ads interstitial and reward-based video formats to the AdServiceBase
 * contract. InicializeAdService looks up one placement id of each kind, starts the SDK, takes the
 * shared reward video instance and subscribes to its events. The interstitial object, by contrast,
 * is rebuilt on every load. The base flags IsInterstitialAdIsLoaded and
 * IsRewaredBasedVideoAdIsLoaded are set true only by the OnAdLoaded handlers and cleared when a
 * load starts, fails, opens or closes; show methods need both that flag and the SDK's IsLoaded().
 * Closing either ad, or finding nothing to show, ends in InvokeCallBackAndRequestAdd.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;

namespace Assets.Scripts.Ads
{
    public class MobAdService : AdServiceBase
    {
        private InterstitialAd _interstitialAd;
        private RewardBasedVideoAd _rewardBasedVideo;
        private string _interstitialAdId;
        private string _rewaredBasedVideoId;

        public MobAdService(int priority) : base(priority)
        {
            ProviderName = "AdMob";
        }


        public override void InicializeAdService()
        {
            // FirstOrDefault returns a default pair when no placement has the wanted type, which
            // leaves the id null.
            _interstitialAdId = AdServiceConstants.AdMobPlacements.FirstOrDefault(p => p.Value.Type == PlacementType.SkippableInterstitial).Key;
            _rewaredBasedVideoId = AdServiceConstants.AdMobPlacements.FirstOrDefault(p => p.Value.Type == PlacementType.RewardedInterstitial).Key;

            MobileAds.Initialize("YOUR_ADMOB_APP_ID");
            IsInicialized = true;

            // Handlers are attached to this shared instance once per InicializeAdService call, so
            // a second call adds a second set. Until this line runs, _rewardBasedVideo is null and
            // reward loads are skipped.
            _rewardBasedVideo = RewardBasedVideoAd.Instance;

            InitializeRewardBasedVideoAdEventsHandlers();
            base.InicializeAdService();
        }

        public override void RequestAd()
        {
            if (!IsRewaredBasedVideoAdIsLoaded)
            {
                LoadRewardAd();
            }

            if (!IsInterstitialAdIsLoaded)
            {
                LoadInterstitialAd();
            }

        }

        /// <summary>
        /// Reward-type requests load only the reward video when it is not loaded, and return there.
        /// If it is already loaded they fall through to the interstitial. For example,
        /// RequestAd(RewardedInterstitial) with neither ad loaded starts just the reward load,
        /// while with the reward ready it starts the interstitial load.
        /// </summary>
        public override void RequestAd(PlacementType type)
        {
            if (type == PlacementType.RewardedInterstitial || type == PlacementType.NonSkippableInterstitial)
            {
                if (!IsRewaredBasedVideoAdIsLoaded)
                {
                    LoadRewardAd();
                    return;
                }
            }

            if (!IsInterstitialAdIsLoaded)
            {
                LoadInterstitialAd();
            }

        }

        /// <summary>
        /// Reads only the SDK's IsLoaded() on whichever ad objects exist, not the base flags.
        /// Returns true if any existing one is loaded, and false when neither object exists.
        /// </summary>
        public override bool IsAdAvailable()
        {
            if (_rewardBasedVideo != null && _interstitialAd != null)
            {
                return _interstitialAd.IsLoaded() || _rewardBasedVideo.IsLoaded();
            }

            if (_interstitialAd != null && _rewardBasedVideo == null)
            {
                return _interstitialAd.IsLoaded();
            }

            if (_rewardBasedVideo != null)
            {
                return _rewardBasedVideo.IsLoaded();
            }

            return false;
        }

        /// <summary>
        /// For reward types, an existing reward object's answer is final even when it is false. The
        /// interstitial is consulted only for other types, or when the reward object is null.
        /// </summary>
        public override bool IsAdAvailable(PlacementType type)
        {
            if (type == PlacementType.RewardedInterstitial || type == PlacementType.NonSkippableInterstitial)
            {
                if (_rewardBasedVideo != null)
                    return _rewardBasedVideo.IsLoaded();
            }
            if (_interstitialAd != null)
            {
                return _interstitialAd.IsLoaded();
            }

            return false;
        }

        /// <summary>
        /// Prefers the reward video, then the interstitial; each branch needs a non-null object,
        /// its base flag and the SDK's IsLoaded(). base.ShowAd runs before any branch, including
        /// the immediate fallback.
        /// </summary>
        public override void ShowAd(Action callback)
        {
            base.ShowAd(callback);
            if (_rewardBasedVideo != null && IsRewaredBasedVideoAdIsLoaded && _rewardBasedVideo.IsLoaded())
            {
                _rewardBasedVideo.Show();
            }
            else if (_interstitialAd != null && IsInterstitialAdIsLoaded && _interstitialAd.IsLoaded())
            {
                _interstitialAd.Show();
            }
            else
            {
                InvokeCallBackAndRequestAdd();
            }
        }

        public override void ShowRewardAd(Action callback)
        {
            base.ShowRewardAd(callback);
            if (_rewardBasedVideo != null && IsRewaredBasedVideoAdIsLoaded && _rewardBasedVideo.IsLoaded())
            {
                _rewardBasedVideo.Show();
            }
            else if (_interstitialAd != null && IsInterstitialAdIsLoaded && _interstitialAd.IsLoaded())
            {
                _interstitialAd.Show();
            }
            else
            {
                InvokeCallBackAndRequestAdd();
            }
        }

        /// <summary>
        /// Same checks as ShowAd, but tries the interstitial before the reward video.
        /// </summary>
        public override void ShowSkippabledAd(Action callback)
        {
            base.ShowSkippabledAd(callback);
            if (_interstitialAd != null && IsInterstitialAdIsLoaded && _interstitialAd.IsLoaded())
            {
                _interstitialAd.Show();
            }
            else if (_rewardBasedVideo != null && IsRewaredBasedVideoAdIsLoaded && _rewardBasedVideo.IsLoaded())
            {
                _rewardBasedVideo.Show();
            }
            else
            {
                InvokeCallBackAndRequestAdd();
            }
        }

        /// <summary>
        /// Same order as ShowAd and ShowRewardAd: the reward video first, then the interstitial.
        /// </summary>
        public override void ShowNonSkippableAd(Action callback)
        {
            base.ShowNonSkippableAd(callback);
            if (_rewardBasedVideo != null && IsRewaredBasedVideoAdIsLoaded && _rewardBasedVideo.IsLoaded())
            {
                _rewardBasedVideo.Show();
            }
            else if (_interstitialAd != null && IsInterstitialAdIsLoaded && _interstitialAd.IsLoaded())
            {
                _interstitialAd.Show();
            }
            else
            {
                InvokeCallBackAndRequestAdd();
            }
        }

        #region Internal ads actions

        /// <summary>
        /// Clears the flag before loading, so only a later OnAdLoaded marks the video ready. Does
        /// nothing while _rewardBasedVideo is null.
        /// </summary>
        private void LoadRewardAd()
        {
            if (_rewardBasedVideo != null)
            {
                IsRewaredBasedVideoAdIsLoaded = false;
                var request = new AdRequest.Builder().Build();
                _rewardBasedVideo.LoadAd(request, _rewaredBasedVideoId);
            }
        }

        /// <summary>
        /// A new InterstitialAd is built for each load and its handlers are attached to that new
        /// object. The previous object is destroyed first.
        /// </summary>
        private void LoadInterstitialAd()
        {
            if (_interstitialAd != null)
            {
                _interstitialAd.Destroy();
            }

            _interstitialAd = new InterstitialAd(_interstitialAdId);
            InitializeInterstitialAdEventsHandlers();

            var request = new AdRequest.Builder().Build();
            _interstitialAd.LoadAd(request);
            IsInterstitialAdIsLoaded = false;
        }

        #endregion


        #region AdEventHandlers
        /// <summary>
        /// Only OnAdLoaded sets the flag. Closing the ad also runs InvokeCallBackAndRequestAdd with
        /// SkippableInterstitial.
        /// </summary>
        private void InitializeInterstitialAdEventsHandlers()
        {
            _interstitialAd.OnAdLoaded += (s, args) =>
            {
                IsInterstitialAdIsLoaded = true;
            };
            _interstitialAd.OnAdFailedToLoad += (s, args) =>
            {
                IsInterstitialAdIsLoaded = false;
            };

            _interstitialAd.OnAdOpening += (s, args) =>
            {
                IsInterstitialAdIsLoaded = false;
            };

            _interstitialAd.OnAdClosed += (s, args) =>
            {
                IsInterstitialAdIsLoaded = false;
                InvokeCallBackAndRequestAdd(PlacementType.SkippableInterstitial);
            };
            _interstitialAd.OnAdLeavingApplication += (s, args) =>
            {
                IsInterstitialAdIsLoaded = false;
            };
        }

        /// <summary>
        /// OnAdRewarded only clears the flag. The reward video hands control back on OnAdClosed,
        /// passing RewardedInterstitial.
        /// </summary>
        private void InitializeRewardBasedVideoAdEventsHandlers()
        {
            _rewardBasedVideo.OnAdLoaded += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = true;
            };

            _rewardBasedVideo.OnAdFailedToLoad += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
            };

            _rewardBasedVideo.OnAdOpening += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
            };

            _rewardBasedVideo.OnAdStarted += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
            };

            _rewardBasedVideo.OnAdRewarded += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
            };

            _rewardBasedVideo.OnAdClosed += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
                InvokeCallBackAndRequestAdd(PlacementType.RewardedInterstitial);
            };
            _rewardBasedVideo.OnAdLeavingApplication += (s, args) =>
            {
                IsRewaredBasedVideoAdIsLoaded = false;
            };
        }

        #endregion

    }

}
