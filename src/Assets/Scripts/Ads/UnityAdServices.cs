/*
 * Adapts Unity Ads to the AdServiceBase contract, using placement ids from
 * AdServiceConstants.UnityAdPlacements: every skippable interstitial id and the first rewarded id.
 * Readiness is always asked of Advertisement.IsReady, so this class keeps no loaded flags. Show
 * methods choose a placement by preference and show it with the shared _options, whose
 * HandleShowResult passes every outcome to InvokeCallBackAndRequestAdd. When nothing is ready they
 * call CallbackAction directly. The two promo methods show fixed placements with no result
 * callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Ads
{
    public class UnityAdServices : AdServiceBase
    {
        /// <summary>
        /// Assigned by the constructor, so it refers to the most recently constructed instance and
        /// stays null until one exists.
        /// </summary>
        public static UnityAdServices Instance = null;

        private string[] _interstitialAdId;
        private string _rewaredBasedVideoId;

        private ShowOptions _options;

        public UnityAdServices(int priority) : base(priority)
        {
            ProviderName = "AdUnity";
            Instance = this;
        }

        /// <summary>
        /// Logs the placement state, then shows the placement only if it is ready. No ShowOptions
        /// are passed, so HandleShowResult is not reached.
        /// </summary>
        public void ShowLevelEndPromo()
        {
            Debug.Log("IAPPROMO levelEnd " + Advertisement.GetPlacementState("levelEnd"));
            if (Advertisement.IsReady("levelEnd"))
            {
                Advertisement.Show("levelEnd");
            }
        }

        public void ShowMenuPromo()
        {
            Debug.Log("IAPPROMO openingGame " + Advertisement.GetPlacementState("openingGame"));
            if (Advertisement.IsReady("openingGame"))
            {
                Advertisement.Show("openingGame");
            }
        }

        public override void InicializeAdService()
        {
            Debug.Log("IAPPROMO INIT ADS");
            // Collects every matching key, giving an empty array when none match, in which case
            // later Any checks return false.
            _interstitialAdId = AdServiceConstants.UnityAdPlacements.Where(p => p.Value.Type == PlacementType.SkippableInterstitial).Select(kv => kv.Key).ToArray();
            _rewaredBasedVideoId = AdServiceConstants.UnityAdPlacements.FirstOrDefault(p => p.Value.Type == PlacementType.RewardedInterstitial).Key;

            // One ShowOptions object is reused by every Show call in this class.
            _options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };



            // On an unsupported platform, neither the SDK nor the base initialization runs.
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
                base.InicializeAdService();
            }
        }

        /// <summary>
        /// Only queries IsReady for the placements and discards the results; no load is started
        /// from here.
        /// </summary>
        public override void RequestAd()
        {
            if (!Advertisement.IsReady(_rewaredBasedVideoId))
            {
                if (_interstitialAdId.Any(Advertisement.IsReady))
                {
                }
            }
            Advertisement.IsReady("openingGame");
            Advertisement.IsReady("levelEnd");
        }

        public override void RequestAd(PlacementType type)
        {
            if (type == PlacementType.RewardedInterstitial || type == PlacementType.NonSkippableInterstitial)
            {
                Advertisement.IsReady(_rewaredBasedVideoId);
            }
            _interstitialAdId.Any(Advertisement.IsReady);
        }

        /// <summary>
        /// True when the rewarded placement is ready; otherwise, true when any interstitial id is
        /// ready.
        /// </summary>
        public override bool IsAdAvailable()
        {
            if (Advertisement.IsReady(_rewaredBasedVideoId))
                return true;

            return _interstitialAdId.Any(Advertisement.IsReady);
        }

        /// <summary>
        /// Reward types check only the rewarded id; every other type checks the interstitial ids.
        /// </summary>
        public override bool IsAdAvailable(PlacementType type)
        {
            if (type == PlacementType.RewardedInterstitial || type == PlacementType.NonSkippableInterstitial)
            {
                return Advertisement.IsReady(_rewaredBasedVideoId);
            }
            return _interstitialAdId.Any(Advertisement.IsReady);
        }

        /// <summary>
        /// Prefers rewarded, then interstitial. With neither ready, it calls CallbackAction without
        /// showing anything.
        /// </summary>
        public override void ShowAd(Action callback)
        {
            base.ShowAd(callback);
            if (IsAdAvailable(PlacementType.RewardedInterstitial))
            {
                LoadAndShowRewardAd();
            }
            else if (IsAdAvailable(PlacementType.SkippableInterstitial))
            {
                LoadAndShowInterstitialAd();
            }
            else
            {
                CallbackAction();
            }
        }

        public override void ShowRewardAd(Action callback)
        {
            base.ShowRewardAd(callback);
            if (IsAdAvailable(PlacementType.RewardedInterstitial))
            {
                LoadAndShowRewardAd();
            }
            else if (IsAdAvailable(PlacementType.SkippableInterstitial))
            {
                LoadAndShowInterstitialAd();
            }
            else
            {
                CallbackAction();
            }
        }

        /// <summary>
        /// Same as ShowAd, but tries the interstitial first.
        /// </summary>
        public override void ShowSkippabledAd(Action callback)
        {
            base.ShowSkippabledAd(callback);
            if (IsAdAvailable(PlacementType.SkippableInterstitial))
            {
                LoadAndShowInterstitialAd();
            }
            else if (IsAdAvailable(PlacementType.RewardedInterstitial))
            {
                LoadAndShowRewardAd();
            }
            else
            {
                CallbackAction();
            }
        }

        public override void ShowNonSkippableAd(Action callback)
        {
            base.ShowNonSkippableAd(callback);
            if (IsAdAvailable(PlacementType.RewardedInterstitial))
            {
                LoadAndShowRewardAd();
            }
            else if (IsAdAvailable(PlacementType.SkippableInterstitial))
            {
                LoadAndShowInterstitialAd();
            }
            else
            {
                CallbackAction();
            }
        }

        #region Internal ads actions

        /// <summary>
        /// The callers check readiness before this runs.
        /// </summary>
        private void LoadAndShowRewardAd()
        {
            Advertisement.Show(_rewaredBasedVideoId, _options);
        }

        /// <summary>
        /// Shows the first ready interstitial id. If none is ready, FirstOrDefault gives null,
        /// nothing is shown and no result callback follows.
        /// </summary>
        private void LoadAndShowInterstitialAd()
        {
            var adId = _interstitialAdId.FirstOrDefault(Advertisement.IsReady);
            if (!string.IsNullOrEmpty(adId))
            {
                Advertisement.Show(adId, _options);
            }
        }

        #endregion

        #region ShowResult

        /// <summary>
        /// Finished, skipped and failed are all handled the same way; any other value does nothing.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    InvokeCallBackAndRequestAdd();
                    break;
                case ShowResult.Skipped:
                    InvokeCallBackAndRequestAdd();
                    break;
                case ShowResult.Failed:
                    InvokeCallBackAndRequestAdd();
                    break;
            }
        }
        #endregion

    }
}
