/*
 * Runs a five-day login reward streak. On the first call of a new local day, Load resets a broken
 * streak, stamps today's date and opens the reward screen. ClaimTodaysReward then grants the
 * reward for the current streak count and advances it. The streak count serves both as the day
 * index for the reward and as the value shown by ClaimedRewards.
 */
using System;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;

namespace Assets.Scripts.ViewModels
{
	public class DailyRewardViewModel : GameViewModelBase
	{
		private readonly RewardController _rewardController;
		private readonly PlayerController _playerController;
		private readonly GameNavigationService _navigationService;
		private readonly GameAchievementReporter _reporter;

		public DailyRewardViewModel(RewardController rewardController,
			PlayerController playerController,
			GameNavigationService navigationService,
			GameAchievementReporter reporter)
		{
			_rewardController = rewardController;
			_playerController = playerController;
			_navigationService = navigationService;
			_reporter = reporter;
		}

		public int ClaimedRewards { get { return _playerController.Player.DailyRewardInfo.OpeningsInARow; } }

		public void Load()
		{
			var lastRewardInfo = _playerController.Player.DailyRewardInfo;

			var today = DateTime.Now.Date;
			var lastLoginDay = lastRewardInfo.LastLogin.Date;

			if (lastLoginDay == today)
			{
				return;
			}

			// A streak survives only if the last login was yesterday; last seen Monday and opened
			// Wednesday resets it to 0.
			if (lastRewardInfo.OpeningsInARow != 0 && lastLoginDay.AddDays(1) != today)
			{
				lastRewardInfo.OpeningsInARow = 0;
			}

			lastRewardInfo.LastLogin = today;

			_navigationService.OpenDailyReward();
		}

		public void ClaimTodaysReward()
		{
			var openingsInARow = _playerController.Player.DailyRewardInfo.OpeningsInARow;
			Reward reward = null;

			Log.Instance.ReportDailyReward(openingsInARow);

			switch (openingsInARow)
			{
				case 0:
				case 1:
					reward = _rewardController.CreateReward(RewardType.Carrots);
					// Day 0 gives 50 carrots and day 1 gives 100.
					reward.Value = 50 * (openingsInARow + 1);
					break;
				case 2:
					reward = _rewardController.CreateReward(RewardType.Consumable);
					_reporter.ReportUnlock(string.Format(ResourceManager.GetString("UnlockFormat"), 1, ResourceManager.GetString(reward.Id.GetNameId())));
					break;
				case 3:
					reward = _rewardController.CreateReward(RewardType.Sale);
					// The unlock is reported only when CreateReward actually returned a sale
					// reward.
					if (reward.RewardType == RewardType.Sale)
					{
						_reporter.ReportUnlock(string.Format(ResourceManager.GetString("UnlockFormat"), reward.Value + "%", ResourceManager.GetString(reward.Id.GetNameId())));
					}
					break;
				case 4:
					// On the last day, restart, grant a random reward and go to the rewards scene
					_playerController.Player.DailyRewardInfo.OpeningsInARow = 0;
					_rewardController.ReportReward(RewardValue.Random);
					_navigationService.OpenRewards();
					// Returning here skips both the increment and UnlockReward, so the next streak
					// starts again from 0.
					return;
			}

			// After day 3 the count becomes 4, which the next claim treats as the final day.
			_playerController.Player.DailyRewardInfo.OpeningsInARow++;

			_rewardController.UnlockReward(reward);
		}
	}
}
