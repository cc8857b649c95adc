/*
 * Owns the achievement list and wires it to metrics. Load builds the list, marks those already
 * saved on the player as completed, and attaches pending global ones to the global metrics for the
 * session. Pending per-game ones are attached only between ActivateGameAchievements and
 * DeactivateGameAchievements. When a tracked achievement turns completed it is detached, and its
 * id is saved on the player, logged and sent to the game services. Load must run before the other
 * public methods.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Achievements;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Controllers
{
    public class AchievementsController
    {
        private readonly MetricController _metricController;
        private readonly PlayerController _playerController;
        private readonly IGameServices _gameServices;
        /// <summary>
        /// Null until Load.
        /// </summary>
        private List<GameMilestoneBase> _achievements;

        public AchievementsController(MetricController metricController, PlayerController playerController, IGameServices gameServices)
        {
            _metricController = metricController;
            _playerController = playerController;
            _gameServices = gameServices;
        }

        // Built here, not in the constructor: two achievements read the store's products, so the store must be loaded.
        public void Load()
        {
            _achievements = new List<GameMilestoneBase>
            {
                new TotalDistanceAchievement(1000),
                new TotalDistanceAchievement(10000),
                new TotalCarrotCatchAchievement(1000),
                new TotalCarrotCatchAchievement(10000),
                new ReachDistanceXTimeAchievement(5, 100),
                new ReviveXTimeAchievement(10),
                new Revive2TimesAchievement(),
                new TouchBottomAchievement(),
                new CompletedAllMissionsInRunAchievement(),
                new CarrotigeAchievement(),
                new UseAllConsumablesAchievement(),
                new MaxOutAllStoreItemsOfTypeAchievement(StoreItemType.Ride),
                new MaxOutAllStoreItemsOfTypeAchievement(StoreItemType.Skin),
                new MaxOutAllStoreItemsOfTypeAchievement(StoreItemType.Gyzmo)
            };

            // Saved ones are never attached, so no metric can drive them; pending per-game ones
            // wait for ActivateGameAchievements.
            foreach (var achievement in _achievements)
            {
                if (_playerController.Player.Achievements.Contains(achievement.GetUniqueId()))
                {
                    achievement.IsCompleted = true;
                }
                else if (achievement.MilestoneType == GameMilestoneType.Global)
                {
                    Track(achievement, _metricController.GlobalMetrics);
                }
            }

            var player = _playerController.Player;
            // Subscribed even when game services are disabled for the player.
            _gameServices.AchievementCompleted += GameServices_AchievementCompleted;
            if (player.EnableGameServices)
            {
                _gameServices.Login(success =>
                {
                    // After a successful login every locally completed id is sent, so the service
                    // catches up with progress made while not logged in.
                    if (success) _gameServices.ReportCompletedAchievements(player.Achievements);
                });
            }
        }

        public void ActivateGameAchievements()
        {
            // Achievements already completed, including ones completed earlier in this run, are
            // skipped.
            foreach (var achievement in PendingGameAchievements())
            {
                Track(achievement, _metricController.GameMetrics);
            }
        }

        public void DeactivateGameAchievements()
        {
            // Detaches and resets those still open, so per-game progress starts over next run;
            // ones completed during the run were already untracked.
            foreach (var achievement in PendingGameAchievements())
            {
                Untrack(achievement);
            }
        }

        public List<GameMilestoneBase> GetAchievements()
        {
            // The live list, in the order built in Load.
            return _achievements;
        }

        private IEnumerable<GameMilestoneBase> PendingGameAchievements()
        {
            // Lazy query, evaluated anew each time it is enumerated.
            return _achievements.Where(a => a.MilestoneType == GameMilestoneType.Game && !a.IsCompleted);
        }

        private void Track(GameMilestoneBase achievement, GameMetrics metrics)
        {
            // The handler is added before Attach so a completion raised once the metrics are
            // attached is seen.
            achievement.PropertyChanged += Achievement_PropertyChanged;
            achievement.Attach(metrics);
        }

        private void Untrack(GameMilestoneBase achievement)
        {
            achievement.PropertyChanged -= Achievement_PropertyChanged;
            // The handler is removed first so the IsCompleted reset in Cleanup is not seen.
            achievement.Detach();
            achievement.Cleanup();
        }

        // The game services name an achievement by its unique id.
        private void GameServices_AchievementCompleted(string id)
        {
            // Only a not yet completed achievement matches; an unknown or already completed id is
            // ignored.
            var achievement = _achievements.FirstOrDefault(a => a.GetUniqueId() == id && !a.IsCompleted);
            if (achievement == null)
            {
                return;
            }

            // A tracked achievement is kept by Achievement_PropertyChanged, as when it completes in play.
            achievement.IsCompleted = true;
            // The handler may already have added the id, so it is added only once.
            if (!_playerController.Player.Achievements.Contains(id))
            {
                _playerController.Player.Achievements.Add(id);
            }
        }

        private void Achievement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var achievement = (GameMilestoneBase)sender;
            // Ignores other properties and the false that Cleanup sets.
            if (e.PropertyName != "IsCompleted" || !achievement.IsCompleted)
            {
                return;
            }

            // Cleanup drops the metric handlers and resets the milestone; a completed achievement stays completed.
            Untrack(achievement);
            // Cleanup just set it back to false.
            achievement.IsCompleted = true;

            Log.Instance.ReportAchievement(achievement);
            _playerController.Player.Achievements.Add(achievement.GetUniqueId());
            _gameServices.ReportAchievement(achievement);
        }
    }
}
