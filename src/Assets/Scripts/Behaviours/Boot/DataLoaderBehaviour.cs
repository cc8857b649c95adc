/*
 * Runs the boot-time setup. On Awake it caps the frame rate, hooks the threaded log callback, and
 * loads each controller's persisted state in a fixed sequence, then starts the ad service. Reward,
 * player, metric and notification data are saved when the app goes to the background or quits.
 * Errors, exceptions and failed asserts logged from any thread are forwarded to analytics, except
 * when one is identical to the error just sent.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Boot
{
    public class DataLoaderBehaviour : IoView
    {
        private static bool _loaded = false;

        /// <summary>
        /// Holds the last error text sent to analytics. A message that repeats back to back, such
        /// as an error logged every frame, is sent only once until a different error arrives.
        /// </summary>
        private string _lastError;

        protected override void Awake()
        {
            Application.targetFrameRate = 60;
            // Subscribes before the loads below so that errors they log are also reported; the
            // threaded variant also catches messages from worker threads.
            Application.logMessageReceivedThreaded += Application_logMessageReceived;
            base.Awake();
            GetService<PlayerController>().Load();
            GetService<MetricController>().Load();
            GetService<LanguageController>().Load();
            GetService<LevelViewModel>().Load();
            GetService<StoreController>().Load();
            GetService<MissionController>().Load();
            GetService<AchievementsController>().Load();
            GetService<IapController>().Load();
            GetService<RewardController>().Load();
            GetService<DeepLinkingController>().Load();

            GetService<BackgroundNotificationController>().Load();
            // A failure while setting up ads is logged rather than thrown, so Awake still
            // completes. That logged error then reaches analytics through the handler below.
            try
            {
                var adService = GetService<Ads.IAdService>();
                adService.InicializeAdService();
                adService.RequestAd();
                Debug.Log("MyAds INIT ads");

            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Application.logMessageReceivedThreaded -= Application_logMessageReceived;
        }

        /// <summary>
        /// Saves only when the app moves to the background. Resuming, with paused set to false,
        /// does nothing.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
                SaveData();
        }

        private void OnApplicationQuit()
        {
            SaveData();
            Debug.Log("Application ending after " + Time.time + " seconds");
        }

        private void SaveData()
        {
            GetService<RewardController>().Save();
            GetService<PlayerController>().Save();
            GetService<MetricController>().Save();
            GetService<BackgroundNotificationController>().Save();
        }

        private void Application_logMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                var error = string.Format("{0} - {1}\n{2}", condition, type, stackTrace);
                // Compares the whole formatted text, so the same message with a different stack
                // trace or log type counts as a new error.
                if (error == _lastError) return;
                _lastError = error;
                GetService<Services.AnalyticsService>().SendError(_lastError);
            }
        }
    }
}
