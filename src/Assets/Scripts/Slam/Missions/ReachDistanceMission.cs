/*
 * Per-game mission that completes once Distance reaches Goal within a single run. It keeps no
 * saved state and reacts only to Distance change notices, reporting the remaining distance clamped
 * at zero.
 */
using System;
using System.ComponentModel;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class ReachDistanceMission : GameMilestoneBase
	{
		public ReachDistanceMission(int distance, RewardValue rewardType)
		: base(GameMilestoneType.Game, rewardType)
		{
			Goal = distance;
		}

		public override void SetupMilestone()
		{
			ConfigureForProgress(Metrics, OnDistanceChanged, "Distance");
		}

		private float OnDistanceChanged(PropertyChangedEventArgs args, System.ComponentModel.INotifyPropertyChanged instance)
		{
			var newValue = Math.Max(0f, Goal - Metrics.Distance);
			// Math.Max yields exactly 0f whenever Distance is at or past Goal, so this equality
			// catches every such case.
			if (newValue == 0)
			{
				IsCompleted = true;
			}
			return newValue;
		}
	}
}
