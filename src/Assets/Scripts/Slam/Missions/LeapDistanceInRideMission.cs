/*
 * Distance mission that counts only distance covered while riding, optionally on one ride type.
 * Setup drops the base's distance binding and waits for RideCaught. At each catch it records the
 * current distance as the start height and rebinds, so progress is measured from that point. On
 * RideLost it unbinds and saves progress to the float slot.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class LeapDistanceInRideMission : LeapDistanceMission
    {
        private readonly PlayerRideType? _ride;
        private float _caughtHeight;

        public LeapDistanceInRideMission(PlayerRideType? ride, int distance, RewardValue rewardType) : base(distance, rewardType)
        {
            _ride = ride;
            if (ride != null)
            {
                Id += ride;
            }
        }

        protected override float GetMetric()
        {
            // Measured from the catch point: caught at 50 and now at 80 counts 30.
            return base.GetMetric() - _caughtHeight;
        }

        public override void SetupMilestone()
        {
            // Cleared before base setup, so setup measures from zero and not from a height left
            // over from an earlier ride.
            _caughtHeight = 0;
            base.SetupMilestone();
            ClearBindings(); //only track changes while in ride
            Metrics.RideCaught += Metrics_RideCaught;
        }

        private void Metrics_RideLost(PlayerRideType ride)
        {
            Metrics.RideLost -= Metrics_RideLost;
            ClearBindings();
            SetFloat(GetProgress());
        }

        private void Metrics_RideCaught(PlayerRideType ride)
        {
            if (_ride != null && _ride != ride)
            {
                return;
            }
            Metrics.RideLost += Metrics_RideLost;
            _caughtHeight = base.GetMetric();
            // Running base setup again reloads the saved float and binds Distance from the new
            // start height.
            base.SetupMilestone();
        }

        public override void Cleanup()
        {
            Metrics.RideCaught -= Metrics_RideCaught;
            Metrics.RideLost -= Metrics_RideLost;
            // Keeps the float slot as it was before base.Cleanup, which may overwrite or clear it.
            // Metrics is restored briefly so SetFloat can reach MilestoneData.
            var progress = GetFloat();
            var metrics = Metrics;
            base.Cleanup();
            Metrics = metrics;
            SetFloat(progress);
            Metrics = null;
        }
    }
}
