/*
 * Tracks an enemy-hit mission whose progress carries across sessions. SetupMilestone reads the
 * saved hit count and records the current global hit metric as a baseline. OnProgress adds the
 * hits made since that baseline to the saved count. Cleanup saves the total back while the mission
 * is unfinished.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Views.Components;

namespace Assets.Scripts.Slam.Missions
{
	class TouchEnemyMissionBase : GameMilestoneBase
	{
		/// <summary>
		/// When null, hits on every enemy type count toward the goal.
		/// </summary>
		private readonly EnemyType? _enemyType;

		private int _progress;
		private int _globalProgress;
		public TouchEnemyMissionBase(int goal, GameMilestoneType milestoneType, RewardValue rewardType, EnemyType? enemyType = null)
			: base(milestoneType, rewardType)
		{
			_enemyType = enemyType;

			Goal = goal;
		}

		public override void SetupMilestone()
		{
			_progress = GetInt();

			_globalProgress = GetCurrEnemyCount();

			Progress = Goal - _progress;

			ConfigureForProgress(Metrics.EnemyHits, OnProgress);
		}

		private float OnProgress(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
		{
			var metricsEnemyHits = GetCurrEnemyCount();

			// Saved hits plus hits made since setup: with 3 saved, 20 at setup and 25 now,
			// progress is 8, so a goal of 10 leaves 2.
			var progress = _progress + metricsEnemyHits - _globalProgress;

			if (progress >= Goal) //if we've just surpassed our original goal
			{
				IsCompleted = true;
				ClearInt();
			}

			return Goal - progress;
		}

		private int GetCurrEnemyCount()
		{
			return _enemyType.HasValue
				? Metrics.EnemyHits[_enemyType.Value]
				: Metrics.EnemyHits.Sum(e => e.Value);
		}

		public override void Cleanup()
		{
			if (!IsCompleted)
			{
				SetInt((int)(Goal - Progress)); //store the rest
			}

			base.Cleanup();
		}
	}
}
