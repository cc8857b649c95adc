/*
 * Shows the game's own ads in rotation and exposes them to the ad system through a proxy. AdProxy
 * forwards every show request to ShowAd, which activates the next child ad and records the
 * caller's callback. A click opens the ad's link, or the rating flow for the ad named "Rate", then
 * closes the ad. Closing hides the view and runs the stored callback, which is cleared first so
 * that it fires only once.
 */
using System;
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class HouseAdService : IoView
    {
        private int _currAd = -1;
        private Action _callback;
        public HouseAd[] Ads;
        private AdServiceBase _instance;

        #region Proxy
        /// <summary>
        /// Reports an ad as always available and sends every kind of show request to the same
        /// rotating house ad, so rewarded and unskippable requests behave like plain ones.
        /// </summary>
        public class AdProxy : AdServiceBase
        {
            private readonly HouseAdService _houseAdService;

            public AdProxy(HouseAdService houseAdService)
                : base(9999)
            {
                _houseAdService = houseAdService;
            }

            public override void RequestAd() { }

            public override void RequestAd(PlacementType type) { }

            public override bool IsAdAvailable()
            {
                return true;
            }

            public override bool IsAdAvailable(PlacementType type) { return true; }

            public override void ShowAd(Action callback) { _houseAdService.ShowAd(callback); }

            public override void ShowRewardAd(Action callback) { _houseAdService.ShowAd(callback); }

            public override void ShowSkippabledAd(Action callback) { _houseAdService.ShowAd(callback); }

            public override void ShowNonSkippableAd(Action callback) { _houseAdService.ShowAd(callback); }
        }
        #endregion

        public AdServiceBase Instance
        {
            // Created lazily on first access and reused afterwards.
            get { return _instance ?? (_instance = new AdProxy(this)); }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            // The view starts hidden and is only shown by ShowAd.
            gameObject.SetActive(false);
        }

        public void InicializeAdService() { }

        public void RequestAd() { }

        /// <summary>
        /// Must follow a ShowAd call, because _currAd is -1 until then and indexing Ads would
        /// throw.
        /// </summary>
        public void CloseAd()
        {
            gameObject.SetActive(false);
            Ads[_currAd].gameObject.SetActive(false);
            var callback = _callback;
            _callback = null;
            if (callback != null)
            {
                callback();
            }
        }

        public void AdClicked()
        {
            var ad = Ads[_currAd];
            // The ad named "Rate" starts the rating flow instead of opening its link.
            if (ad.Name != "Rate")
            {
                Application.OpenURL(ad.Link);
            }
            else
            {
                RateService.LaunchRate();
            }

            GetService<AnalyticsService>().ReportAdClick(Ads[_currAd].name);
            CloseAd();
        }

        public void ShowAd(Action callback)
        {
            _callback = callback;
            // Advances the rotation: starting from -1 with three ads, successive calls show
            // indices 0, 1, 2, 0. Ads must not be empty, or the modulo divides by zero.
            _currAd = (_currAd + 1) % Ads.Length;
            gameObject.SetActive(true);
            Ads[_currAd].gameObject.SetActive(true);

            GetService<AnalyticsService>().ReportAd(Ads[_currAd].name);
        }
    }
}
