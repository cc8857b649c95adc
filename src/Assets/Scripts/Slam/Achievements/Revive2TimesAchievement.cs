/*
 * A single-game achievement that completes once the revive count reaches two; it logs the count on
 * every change.
 */
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Slam.Achievements
{
    public class Revive2TimesAchievement : GameMilestoneBase
    {
        public Revive2TimesAchievement()
            : base(GameMilestoneType.Game, RewardValue.None)
        {
        }

        public override void SetupMilestone()
        {
            Configure(Metrics, OnReviveChanged, "Revives");
        }

        private void OnReviveChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            Debug.Log(Metrics.Revives);
            // Recomputed on every call, so it assigns false while fewer than two revives are
            // recorded.
            IsCompleted = Metrics.Revives >= 2;
        }

    }
}
