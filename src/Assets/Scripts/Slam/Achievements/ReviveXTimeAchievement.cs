/*
 * A global achievement, with a random reward, that completes once total revives reach a goal given
 * in the constructor.
 */
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class ReviveXTimeAchievement : GameMilestoneBase
    {
        private readonly int _goal;

        public ReviveXTimeAchievement(int goal)
            : base(GameMilestoneType.Global, RewardValue.Random)
        {
            _goal = goal;
            // Appending the goal gives each threshold its own Id.
            Id += goal;
        }

        public override void SetupMilestone()
        {
            Configure(Metrics, OnNewRevive, "Revives");
        }

        private void OnNewRevive(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            IsCompleted = Metrics.Revives >= _goal;
        }

    }
}
