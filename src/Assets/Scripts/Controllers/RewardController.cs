/*
 * Turns reported reward events into queued RewardDetails, rolls each queued entry into a batch of
 * concrete rewards, and applies those rewards through StoreController and PlayerController.
 * ReportReward appends to PendingRewards. GenerateNextRewards takes the oldest entry and fills its
 * Rewards list with one CreateReward call per unit of its RewardValue. UnlockReward then grants
 * each Reward. Save keeps only IAP entries on the player, and Load queues one fresh random IAP
 * entry per saved one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using UnityEngine;
using UnityEngine.UI;
using Assets.IOToolkit.Random;
using Assets.IOToolkit.Helpers;

namespace Assets.Scripts.Controllers
{
	public class RewardController
	{
		/// <summary>
		/// Weights passed to ProbabilityExtensions.GetRandom to pick the type of each reward slot.
		/// </summary>
		public readonly KeyValuePair<RewardType, float>[] RewardProbabilties = new []
		{
			new KeyValuePair<RewardType, float>(RewardType.Carrots, 0.85f),
			new KeyValuePair<RewardType, float>(RewardType.Consumable, 0.1f),
			new KeyValuePair<RewardType, float>(RewardType.Sale, 0.5f),
		};

		private readonly StoreController _storeController;
		private readonly PlayerController _playerController;

		public RewardController(StoreController storeController, PlayerController playerController)
		{
			_storeController = storeController;
			_playerController = playerController;
			PendingRewards = new List<RewardDetails>();
		}

		public List<RewardDetails> PendingRewards { get; private set; }

		public bool HasPendingRewards => PendingRewards.Count != 0;

		public void ReportReward(RewardValue reward, RewardSource source = RewardSource.None, bool viaIap = false)
		{
			// Random picks 2 to 7, because the int overload of Range excludes its upper bound.
			if (reward == RewardValue.Random)
			{
				reward = (RewardValue)UnityEngine.Random.Range(2, 8);
			}

			// Rewards with a source or from IAP are raised: IAP adds 1, otherwise half the carrot
			// multiplier is added, then the result is clamped to 2..8. Example: 5 from a source
			// with multiplier 3 becomes 6, and 8 via IAP becomes 9, clamped to 8.
			if (source != RewardSource.None || viaIap)
			{
				var importantRVal = (int) reward;

				if (viaIap)
					importantRVal += 1;
				else
					importantRVal += _playerController.Player.CarrotMultiplier / 2;

				importantRVal = Math.Min(importantRVal, 8);
				importantRVal = Math.Max(2, importantRVal);

				reward = (RewardValue)importantRVal;
			}

			PendingRewards.Add(new RewardDetails
			{
				Value = reward,
				Source = source,
				ViaIAP = viaIap
			});
		}

		public void Save()
		{
			// Only IAP rewards survive a save.
			_playerController.Player.PendingRewards = PendingRewards.Where(r => r.ViaIAP).ToArray();
		}

		public void Load()
		{
			var pendingRewards = _playerController.Player.PendingRewards;
			if (pendingRewards == null || pendingRewards.Length == 0)
				return;

			// Saved values are not restored; each saved entry only yields a new Random IAP reward,
			// which lands between 3 and 8 after the +1.
			for (int i = 0; i < pendingRewards.Length; i++)
				ReportReward(RewardValue.Random, viaIap: true);
		}

		public RewardDetails GenerateNextRewards()
		{
			// First throws on an empty list, so check HasPendingRewards before calling.
			var reward = PendingRewards.First();
			PendingRewards.RemoveAt(0);

			var rewards = new List<Reward>();
			var hasSale = false;
			var hasConsumable = false;
			// The reward value is the number of items rolled. A batch gets at most one Sale and
			// one Consumable; repeats become Carrots. The flags read the generated type because
			// CreateReward may itself fall back to Carrots.
			for (int i = 0; i < (int)reward.Value; i++)
			{
				var rwd = ProbabilityExtensions.GetRandom(RewardProbabilties);
				if (hasSale && rwd == RewardType.Sale)
					rwd = RewardType.Carrots;
				if (hasConsumable && rwd == RewardType.Consumable)
					rwd = RewardType.Carrots;
				var generated = CreateReward(rwd, rewards);
				hasConsumable = hasConsumable || generated.RewardType == RewardType.Consumable;
				hasSale = hasSale || generated.RewardType == RewardType.Sale;
				rewards.Add(generated);
			}

			reward.Rewards = rewards;
			return reward;
		}

		public Reward CreateReward(RewardType type)
		{
			return CreateReward(type, new List<Reward>());
		}

		private Reward CreateReward(RewardType rewardType, List<Reward> otherRewards)
		{
			var reward = new Reward {RewardType = rewardType};

			switch (rewardType)
			{
				case RewardType.Consumable:
					reward.Value = 1;
					reward.Id = _storeController.GetProductOfType(StoreItemType.Consumable);
					if (reward.Id == null)
						return CreateReward(RewardType.Carrots, otherRewards);
					break;

				case RewardType.Sale:
					// A percentage from 10 to 90 in steps of five, rounded down: a roll of 47
					// gives 45.
					reward.Value = UnityEngine.Random.Range(10, 95) / 5 * 5;
					var ok = false;
					// The body can run six times, since the post-decrement test passes for 5 down
					// to 1.
					var tries = 5;
					do
					{
						reward.Id = _storeController.GetProductOfType(StoreItemType.Ride, StoreItemType.Skin, StoreItemType.Gyzmo, StoreItemType.Consumable);
						if (reward.Id == null) return CreateReward(RewardType.Carrots, otherRewards);
						var prod = _storeController.Products[reward.Id];
						if (prod.Sale == null && !prod.IsMaxOut)
						{
							ok = true;
							break;
						}
					} while (tries-- > 0);
					// If no saleable product turned up, or the product is already on sale in this
					// batch, carrots are given instead.
					if (!ok || otherRewards.Any(r => r.Id == reward.Id))
						return CreateReward(RewardType.Carrots, otherRewards);
					break;

				case  RewardType.Carrots:
					var mul = _playerController.Player.CarrotMultiplier;
					// 80% of the time the narrower range is used; results are rounded down to
					// tens, so multiplier 1 gives 20 to 70.
					if (RandomHelpers.GetProbability(0.8f))
						reward.Value = UnityEngine.Random.Range(20 * mul, 80 * mul) / 10 * 10;
					else
						reward.Value = UnityEngine.Random.Range(8 * mul, 200 * mul) / 10 * 10;
					break;
			}
			return reward;
		}

		public void UnlockReward(Reward r)
		{
			switch (r.RewardType)
			{
				case RewardType.Carrots:
					_playerController.UpdateCarrots(r.Value);
					break;
				// Unlock credits the price before purchasing, so the item costs nothing.
				case RewardType.Consumable:
					_storeController.Unlock(r.Id);
					break;
				case RewardType.Sale:
					// Value is a percentage: 45 becomes 0.45.
					_storeController.StartSale(r.Id, r.Value / 100f);
					break;
			}
			Log.Instance.ReportReward(r);
		}
	}

}
