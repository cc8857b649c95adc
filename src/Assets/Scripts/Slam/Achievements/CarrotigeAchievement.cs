/*
 * A global achievement, with a random reward, that completes once the metrics record at least one
 * carrotige. Its handler is registered through Configure against the "Carrotiges" name.
 */
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class CarrotigeAchievement : GameMilestoneBase
    {
        public CarrotigeAchievement()
            : base(GameMilestoneType.Global, RewardValue.Random)
        {
        }

        public override void SetupMilestone()
        {
            Configure(Metrics, OnCarrotigeChanged, "Carrotiges");
        }

        private void OnCarrotigeChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            // Recomputed on every call, so it assigns false as well as true.
            IsCompleted = Metrics.Carrotiges >= 1;
        }

    }
}
