// Stand-in for Unity Ads (UnityEngine.Advertisements; the ad network is not rebuilt): no placement ever has an ad here.
using System;

namespace UnityEngine.Advertisements
{
    public enum PlacementState
    {
        NotAvailable,
        NoFill
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string _gameId;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            _gameId = gameId;
            Debug.Log("Unity Ads stand-in: initialised " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            // Always false here, so no placement ever shows an ad; Unity Ads returns true once an
            // ad is ready.
            return false;
        }

        public static PlacementState GetPlacementState(string placementId)
        {
            return _gameId == null ? PlacementState.NotAvailable : PlacementState.NoFill;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads stand-in: no ad to show for " + placementId);
        }
    }
}
