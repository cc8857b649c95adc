/*
 * Decides when to show promotional ads on app opening and at the end of a run, skipping both for
 * players with no-ads. The player controller and global metrics are read from the IoC container on
 * first use and cached in static fields. The end-of-run promo shows on the first game end, then
 * again only after a set number of further runs.
 */
using System;
using Assets.IOToolkit.Ioc;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Services
{
    public class PromoService
    {
        private static GameMetrics _metrics;
        private const int openingsToAd = 2;
        private const int lvlEndToAd = 5;
        private static PlayerController _player = null;
        public static bool viewLvlEnd;
        private static int _nextShow;

        private static bool EnsureData()
        {
            if (_player == null)
            {
                _player = SimpleIoc.Default.GetInstance<PlayerController>();
            }

            if (_metrics == null)
            {
                _metrics = SimpleIoc.Default.GetInstance<MetricController>().GlobalMetrics;
                // Sets the first threshold when metrics load; for example, with Runs at 10 it
                // becomes 15.
                _nextShow = _metrics.Runs + lvlEndToAd;
            }

            // Returns false for no-ads players, and both callers then return.
            return !_player.Player.NoAds;
        }

        public static void ShowOpeningPromo()
        {
            if (!EnsureData()) return;

            if (_player.Player.NoAds)
            {
                return;
            }

            // With openingsToAd at 2, the promo shows on even opening counts: 2, 4, 6 and so on.
            if (_metrics.Openings % openingsToAd == 0)
            {
                UnityAdServices.Instance.ShowMenuPromo();
            }
        }

        public static void ShowEndGamePromo()
        {
            try
            {
                if (!EnsureData()) return;
                if (_player.Player.NoAds)
                {
                    return;
                }

                // With Runs at 12 after the first promo, the next one shows once Runs reaches 17.
                if (!viewLvlEnd || _nextShow <= _metrics.Runs)
                {
                    // Any exception from the lookups or the promo call is swallowed, so game-end
                    // flow continues.
                    UnityAdServices.Instance.ShowLevelEndPromo();
                    _nextShow = _metrics.Runs + lvlEndToAd;
                    viewLvlEnd = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
