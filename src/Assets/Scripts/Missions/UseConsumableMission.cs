/*
 * Counts consumable uses down toward a goal, listening to the metrics event from setup until
 * cleanup and saving the remaining count when the mission is left unfinished.
 */
using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class UseConsumableMission : GameMilestoneBase
	{
		private readonly PlayerConsumableType? _consumableType;

		public UseConsumableMission(int goal, PlayerConsumableType? consumableType, GameMilestoneType milestoneType, RewardValue rewardType) : base(milestoneType, rewardType)
		{
			Goal = goal;
			_consumableType = consumableType;

			if (consumableType.HasValue)
			{
				// Appending the type name gives each consumable-specific mission its own Id.
				Id += consumableType.ToString();
			}
		}

		public override void SetupMilestone()
		{
			Progress = SetupIntOrGetMissionGoal(0);

			Metrics.ConsumableUsed += Metrics_ConsumableUsed;
		}

		private void Metrics_ConsumableUsed(PlayerConsumableType consumable)
		{
			// With a required type, uses of other types are ignored; with none, every use counts.
			if (_consumableType.HasValue && (_consumableType != consumable || !_consumableType.HasValue))
			{
				return;
			}

			// Clamped so that uses after completion keep Progress at zero.
			Progress = Math.Max(Progress - 1, 0);

			if (Progress <= 0)
			{
				IsCompleted = true;
				ClearInt();
			}
		}

		public override void Cleanup()
		{
			Metrics.ConsumableUsed -= Metrics_ConsumableUsed;

			if (!IsCompleted)
			{
				SetInt((int)Progress); //store the rest
			}

			base.Cleanup();
		}
	}
}
