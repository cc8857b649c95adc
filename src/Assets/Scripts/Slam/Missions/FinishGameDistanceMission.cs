/*
 * Per-game mission that completes when a run ends with a Distance inside the given range. It
 * listens only to GameEnded, which MetricLog raises for runs that were not quit. Its description
 * shows both ends of the range.
 */
using System;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Missions
{
	public class FinishGameBetweenDistance : GameMilestoneBase
	{
		private readonly float _intervalStart;
	    private readonly float _intervalEnd;

		public FinishGameBetweenDistance(float intervalStart, float intervalEnd, RewardValue rewardType)
		: base(GameMilestoneType.Game, rewardType)
		{
			_intervalStart = intervalStart;
	        _intervalEnd = intervalEnd;
		}

		public override void SetupMilestone()
		{
			Metrics.GameEnded += Metrics_GameEnded;
		}

	    private void Metrics_GameEnded(object sender, EventArgs e)
	    {
	        // Both ends are inclusive. With 100 and 120, a final distance of 120 completes the
	        // mission, but 120.5 does not.
	        if (Metrics.Distance >= _intervalStart && Metrics.Distance <= _intervalEnd)
	        {
	            IsCompleted = true;
	        }
	    }

		public override void Cleanup()
		{
			Metrics.GameEnded -= Metrics_GameEnded;
		    base.Cleanup();
		}

		public override string ToString()
		{
			return string.Format(GetDescriptionFormatString(), _intervalStart, _intervalEnd);
		}
	}
}
